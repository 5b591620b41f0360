/*
 * Copies configuration values, held in hashtables keyed by lowercase attribute names, onto the
 * ASPMenu control, a MenuGroup or a MenuItem. Text values are copied as they are, while numbers
 * and enum names are checked first and a plain Exception is thrown when a value is out of range or
 * not a known name. SetupASPMenu stores the control in a per-thread field. SetupMenuGroup and
 * SetupMenuItem write to that stored control's InvalidAttribute before each checked value, so
 * SetupASPMenu must run first on the same thread. Without that call, the first checked attribute
 * of a group or item meets a null control.
 */
using System;
using System.Collections;

namespace EvvaLix.ASPMenu 
{
    /// <summary>
    /// Applies the attributes parsed from the XML configuration to the menu, its groups and items
    /// </summary>
    internal class AttributeApplier 
    {
        /// <summary>
        /// These counts bound the enum-checking loops, which test the numeric values 0 through
        /// count minus one. Each count must therefore equal the number of members in its enum, or
        /// some names can never match. Here Effects is tested as 0 to 17, Orientation as 0 to 2,
        /// and Target and TextAlign as 0 to 3.
        /// </summary>
        const int EffectCount = 18;
        const int OrientationCount = 3;
        const int TargetCount = 4;
        const int TextAlignCount = 4;
        /// <summary>
        /// Each thread sees its own copy of this field. It stays null on a thread until
        /// SetupASPMenu assigns it there, so a control set up on one request thread is never seen
        /// by group or item setup on another thread.
        /// </summary>
        [ThreadStatic]
        private static ASPMenu m_control;
        /// <summary>
        /// The shared instance is created on first use and has no instance fields. All per-call
        /// state lives in the parameters and in the thread-static control field.
        /// </summary>
        private static AttributeApplier s_instance;

        private AttributeApplier() 
        {
        }


        /// <summary>
        /// Singleton instance of AttributeApplier
        /// </summary>
        public static AttributeApplier Instance {
            get {
                // Even if two threads each create an instance here, results do not change, because
                // the object holds no data of its own.
                if (s_instance==null) 
                {
                    s_instance = new AttributeApplier();
                }
               
                return s_instance;
            }
        }

        /// <summary>
        /// Configures the properties of a ASPMenu object from a Hashtable. The Hashtable
        /// is extracted during the parsing of the XML configuration file.
        /// </summary>
        /// <param name="_currGroup">The MenuGroup being populated</param>
        /// <param name="properties">Hashtable containing the attributes relevant to that MenuGroup</param>
        public void SetupMenuGroup(ref MenuGroup _currGroup, ref Hashtable properties) 
        {
            // groupCss
            if (properties["groupcss"]!=null) _currGroup.GroupCss = properties["groupcss"].ToString();
            
            // Deserialize the semicolon separated String as an array
            if (properties["userlist"]!=null) 
            {
                // The value is split on semicolons, so "a;b" gives "a" and "b", and "a;;b" also
                // yields an empty entry between them. AddRange appends to the existing list, so
                // entries from earlier calls are kept.
                string s = properties["userlist"].ToString();
                _currGroup.UserList.AddRange(s.Split(';'));
            }
            
            // textIndent    -   0 - 100
            if (properties["textindent"]!=null) {
                // The attribute name is recorded before the conversion. If Convert.ToInt32 throws
                // a FormatException or the range check throws, the control still names the
                // attribute that failed. After a success the name is left in place rather than
                // cleared.
                m_control.InvalidAttribute = "textindent";

                int val = Convert.ToInt32(properties["textindent"]);
                // Both ends of the range are accepted: 0 and 100 pass, while -1 and 101 throw.
                if (val>100||val<0) {
                    throw new Exception("Value must be between 0 - 100.");
                }

                _currGroup.TextIndent = val;
            }
            
            // Effectduration - 10-1000
            if (properties["effectduration"]!=null) {

                m_control.InvalidAttribute = "effectduration";
                // The value is converted here for the range check, and converted again from the
                // same entry for the assignment below, so both conversions give the same number.
                int val = Convert.ToInt32(properties["effectduration"]);
                if (val>1000||val<10) {
                    throw new Exception("Value must be between 10 - 1000.");
                }

                _currGroup.EffectDuration = Convert.ToInt32(properties["effectduration"]);
            }
            // Opacity - 0-100
            if (properties["opacity"]!=null) {

                m_control.InvalidAttribute = "opacity";
                int val = Convert.ToInt32(properties["opacity"]);
                if (val>100||val<0) {
                    throw new Exception("Value must be between 0 - 100.");
                }

                _currGroup.Opacity = Convert.ToInt32(properties["opacity"]);
            }
            // Width - 1-1000
            if (properties["width"]!=null) 
            {
                m_control.InvalidAttribute = "width";

                int val = Convert.ToInt32(properties["width"]);
                // Zero is rejected by the less-than-or-equal test, so the accepted range is 1 to
                // 1000.
                if (val>1000||val <= 0) {
                    throw new Exception("Value must be between 1 - 1000.");
                }

                _currGroup.Width = Convert.ToInt32(properties["width"].ToString());
            }
            // ScrollHeight - 21-1000
            if (properties["visibleheight"]!=null) 
            {
                m_control.InvalidAttribute = "visibleheight";
                int val = Convert.ToInt32(properties["visibleheight"]);
                // The lower bound is exclusive at 20, so 20 throws and 21 is the smallest accepted
                // height.
                if (val>1000||val <= 20) {
                    throw new Exception("Value must be between 21 - 1000.");
                }

                _currGroup.ScrollHeight = Convert.ToInt32(properties["visibleheight"]);            
            }
            // ExpandEffect should be an iterative over the Effects enum
            if (properties["expandeffect"]!=null) 
            {
                m_control.InvalidAttribute = "expandeffect";
                bool isVal = false;
                // The loop turns each number i into an Effects value with Enum.Parse and compares
                // its lowercased name with the lowercased input. For example, an input of "ABC"
                // matches a member named "Abc". The match is therefore case-insensitive, and the
                // loop exits on the first hit.
                for (int i=0;i<EffectCount;i++) 
                {
                    if (properties["expandeffect"].ToString().ToLower()==Enum.Parse(typeof(Effects),i.ToString()).ToString().ToLower()) 
                    {
                        isVal=true;
                        break;
                    }
                }
   
                // A name that matches no tested member stops setup here, before the group's
                // ExpandEffect is changed.
                if (isVal==false) throw new Exception("Invalid enumeration value");

                // Enum.Parse is called without ignoring case, so the input is rewritten with
                // CapitalFirst: "aBC" becomes "Abc". This step only succeeds for members whose
                // names are written with a single leading capital followed by lowercase letters.
                _currGroup.ExpandEffect = (Effects) Enum.Parse(typeof(Effects),CapitalFirst(properties["expandeffect"].ToString()));
            }                        
            
            // If a group is nested, the key of the menuItem it belongs to is recorded
            if (properties["menuitem"]!=null) _currGroup.ParentItemKey = properties["menuitem"].ToString();
        }

       
        /// <summary>
        /// Configures the properties of a ASPMenu object from a Hashtable. The Hashtable
        /// is extracted during the parsing of the XML configuration file.
        /// </summary>
        /// <param name="_currItem">The MenuItem being populated</param>
        /// <param name="properties">Hashtable containing the attributes relevant to that MenuItem</param>
        public void SetupMenuItem(ref MenuItem _currItem, ref Hashtable properties) 
        {
            // Caption is the only required attribute
            if (properties["caption"]==null) throw new Exception("MenuItem: Must specify caption.");
            _currItem.Caption = properties["caption"].ToString();
            // CustomID
            if (properties["customid"]!=null) _currItem.CustomID = properties["customid"].ToString();
            // DisabledItemCss 
            if (properties["disableditemcss"]!=null) _currItem.DisabledItemCss = properties["disableditemcss"].ToString();
            // Href
            if (properties["href"]!=null) _currItem.Href = properties["href"].ToString();
            // Image
            if (properties["image"]!=null) _currItem.Image = properties["image"].ToString();
            // ItemCss
            if (properties["itemcss"]!=null) _currItem.ItemCss = properties["itemcss"].ToString();
            // ItemOverCss
            if (properties["itemovercss"]!=null) _currItem.ItemOverCss = properties["itemovercss"].ToString();
            // StatusBarTip 
            if (properties["statusbartip"]!=null) _currItem.StatusBarTip = properties["statusbartip"].ToString();
            // Deserialize the semicolon separated String userList          
            if (properties["userlist"]!=null) 
            {
                // As for groups, a semicolon-separated list is split and appended to the item's
                // existing UserList, and empty segments become empty entries.
                string s = properties["userlist"].ToString();
                _currItem.UserList.AddRange(s.Split(';'));
            }
            // Height
            if (properties["height"]!=null) 
            {
                // Item sizes accept 0 to 500 inclusive, so zero is allowed here, unlike the
                // control-level item sizes, which start at 1.
                m_control.InvalidAttribute = "height";

                int val = Convert.ToInt32(properties["height"]);
                if (val>500||val<0) {
                    throw new Exception("Value must be between 0 - 500.");
                }

                _currItem.Height = Convert.ToInt32(properties["height"]);
            }
            
            // Width
            if (properties["width"]!=null) 
            {
                m_control.InvalidAttribute = "width";
                int val = Convert.ToInt32(properties["width"]);
                if (val>500||val < 0) {
                    throw new Exception("Value must be between 0 - 500.");
                }

                _currItem.Width = Convert.ToInt32(properties["width"]);
            }

            // Target
            if (properties["target"]!=null) 
            {
                m_control.InvalidAttribute = "target";
                bool isVal = false;
                // Target names are matched case-insensitively against the four values 0 to 3,
                // using the same scan as the effect check.
                for (int i=0;i<TargetCount;i++) 
                {
                    if (properties["target"].ToString().ToLower()==Enum.Parse(typeof(Target),i.ToString()).ToString().ToLower()) 
                    {
                        isVal=true;
                        break;
                    }
                }
                
                if (isVal==false) throw new Exception("Invalid enumeration value");

                // CapitalFirst supplies the casing that the case-sensitive Enum.Parse needs.
                // Because of the check above, the string reaching it is a known, non-empty name.
                _currItem.Target = (Target) Enum.Parse(typeof(Target),CapitalFirst(properties["target"].ToString()));
            }
            // TextAlignment    
            if (properties["textalignment"]!=null) 
            {
                m_control.InvalidAttribute = "textalignment";
                bool isVal = false;
                // TextAlign names are scanned over the values 0 to 3, and a miss throws before the
                // item's alignment is changed.
                for (int i=0;i<TextAlignCount;i++) 
                {
                    if (properties["textalignment"].ToString().ToLower()==Enum.Parse(typeof(TextAlign),i.ToString()).ToString().ToLower()) 
                    {
                        isVal=true;
                        break;
                    }
                }
                
                if (isVal==false) throw new Exception("Invalid enumeration value");

                _currItem.TextAlignment = (TextAlign) Enum.Parse(typeof(TextAlign),CapitalFirst(properties["textalignment"].ToString()));
            }
            // Enabled
            if (properties["enabled"]!=null) 
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case. Other text, such
                // as "1" or "yes", throws a FormatException while InvalidAttribute names this
                // attribute.
                m_control.InvalidAttribute = "Enabled";
                _currItem.Enabled = Convert.ToBoolean(properties["enabled"]);
            }

            // If this MenuItem contains a nested MenuGroup, record this so
            // the MenuGroup can be added in the correct location
            if (properties["menugroup"]!=null) _currItem.ParentGroupKey = properties["menugroup"].ToString();
        }

        // Set the properties of the ASPMenu control
        public void SetupASPMenu(ref ASPMenu control, ref Hashtable properties) 
        {
            // The control is stored before anything else, so a later group or item setup on this
            // thread can report into it. It stays stored even if a check further down throws.
            m_control = control;
            // Text settings are copied without any check, and a missing key leaves the control's
            // current value unchanged.
            if (properties["highlighteditemcss"]!=null) m_control.HighlightedItemCss=properties["highlighteditemcss"].ToString();
            if (properties["cssfile"]!=null) m_control.CssFile=properties["cssfile"].ToString();
            if (properties["disableditemcss"]!=null) m_control.DisabledItemCss=properties["disableditemcss"].ToString();
            if (properties["menugroupcss"]!=null) m_control.MenuGroupCss=properties["menugroupcss"].ToString();
            if (properties["menuitemcss"]!=null) m_control.MenuItemCss=properties["menuitemcss"].ToString();
            if (properties["menuitemovercss"]!=null) m_control.MenuItemOverCss=properties["menuitemovercss"].ToString();
            if (properties["imagesurl"]!=null) m_control.ImagesURL=properties["imagesurl"].ToString();
            if (properties["sessionname"]!=null) m_control.SessionName=properties["sessionname"].ToString();
            if (properties["scrolldownimage"]!=null) m_control.ScrollDownImage=properties["scrolldownimage"].ToString();
            if (properties["iejavascriptfile"]!=null) m_control.IEJavaScriptFile=properties["iejavascriptfile"].ToString();
            if (properties["nnjavascriptfile"]!=null) m_control.NNJavaScriptFile=properties["nnjavascriptfile"].ToString();
            if (properties["scrollupimage"]!=null) m_control.ScrollUpImage=properties["scrollupimage"].ToString();
            if (properties["nestedarrowimage"]!=null) m_control.NestedArrowImage=properties["nestedarrowimage"].ToString();
            
            // ints
            if (properties["nestedgroupoverlay"]!=null) 
            {
                m_control.InvalidAttribute = "nestedgroupoverlay";

                // Overlay values are accepted from 0 through 1000 inclusive, as the test rejects
                // only values above 1000 or below 0.
                int val = Convert.ToInt32(properties["nestedgroupoverlay"]);
                if (val>1000||val<0) {
                    throw new Exception("Value must be between 1 - 999.");
                }

                m_control.NestedGroupOverlay=val;
            }
            if (properties["rootgroupoverlay"]!=null) 
            {
                m_control.InvalidAttribute = "rootgroupoverlay";

                int val = Convert.ToInt32(properties["rootgroupoverlay"]);
                if (val>1000||val<0) {
                    throw new Exception("Value must be between 1 - 999.");
                }

                m_control.RootGroupOverlay=val;
            }
            // Both textindent and defaulttextindent write to TextIndent. defaulttextindent is
            // handled further down, so when both are given, its value is the one that remains.
            if (properties["textindent"]!=null) 
            {
                m_control.InvalidAttribute = "textindent";

                int val = Convert.ToInt32(properties["textindent"]);
                if (val>100||val<0) {
                    throw new Exception("Value must be between 0 - 100.");
                }

                m_control.TextIndent=val;
            }
            
            if (properties["menuitemheight"]!=null) 
            {
                m_control.InvalidAttribute = "menuitemheight";
                // The value is turned into a string before conversion, and for string input the
                // result is the same as converting the object directly.
                int val = Convert.ToInt32(properties["menuitemheight"].ToString());
                if (val>500||val <= 0) {
                    throw new Exception("Value must be between 1 - 500.");
                }

                m_control.MenuItemHeight = val;
            }

            // Menuitemwidth    // 1 - 500             
            if (properties["menuitemwidth"]!=null) 
            {
                m_control.InvalidAttribute = "menuitemwidth";
                int val = Convert.ToInt32(properties["menuitemwidth"].ToString());
                // Width, like height, must be at least 1: 0 throws, and so does 501.
                if (val>500||val <= 0) {
                    throw new Exception("Value must be between 1 - 500.");
                }

                m_control.MenuItemWidth = val;
            }

            // Effectduration - 10-1000
            if (properties["effectduration"]!=null) 
            {
                m_control.InvalidAttribute = "effectduration";
                int val = Convert.ToInt32(properties["effectduration"].ToString());
                // Both ends of the range are accepted: 10 and 1000 pass, while 9 throws.
                if (val<10||val>1000) {
                    throw new Exception("Value must be between 10 - 1000.");
                }

                m_control.EffectDuration = val;
            }
            // expanddelaytime - 10-1000
            if (properties["expanddelaytime"]!=null) 
            {
                m_control.InvalidAttribute = "expandelaytime";
                int val = Convert.ToInt32(properties["expanddelaytime"].ToString());
                if (val>1000||val<10) {
                    throw new Exception("Value must be between 10 - 1000.");
                }

                m_control.ExpandDelayTime = val;
            }
            // offsetx    // -10 - 10
            if (properties["offsetx"]!=null) 
            {
                m_control.InvalidAttribute = "offsetx";
                int val = Convert.ToInt32(properties["offsetx"].ToString());
                // Offsets may be negative: -10 and 10 are accepted, while -11 and 11 throw.
                if (val>10||val < -10) {
                    throw new Exception("Value must be between -10 - 10.");
                }

                m_control.OffsetX=val;
            }
            // offsety    // -10 - 10
            if (properties["offsety"]!=null) 
            {
                m_control.InvalidAttribute = "offsety";
                int val = Convert.ToInt32(properties["offsety"].ToString());
                if (val>10||val < -10) {
                    throw new Exception("Value must be between -10 - 10.");
                }

                m_control.OffsetY=val;
            }
            // Opacity - 0-100
            if (properties["opacity"]!=null) 
            {
                m_control.InvalidAttribute = "opacity";
                int val = Convert.ToInt32(properties["opacity"].ToString());
                if (val>100||val<0) {
                    throw new Exception("Value must be between 0 - 100.");
                }

                m_control.Opacity = val;
            }
            // VisibleHeight - 21-1000
            if (properties["visibleheight"]!=null) 
            {
                m_control.InvalidAttribute = "VisibleHeight";
                int val = Convert.ToInt32(properties["visibleheight"].ToString());
                // The same 21 to 1000 range as the group's visibleheight applies, but here the
                // value sets the control's VisibleHeight.
                if (val>1000||val<=20) {
                    throw new Exception("Value must be between 21 - 1000.");
                }

                m_control.VisibleHeight = val;
            }
            // defaultTextIndent 0 - 100
            if (properties["defaulttextindent"]!=null) 
            {
                m_control.InvalidAttribute = "defaulttextindent";
                int val = Convert.ToInt32(properties["defaulttextindent"].ToString());
                if (val>100||val<0) {
                    throw new Exception("Value must be between 0 - 100.");
                }

                // Writes the same TextIndent property as textindent above and overrides it when
                // both keys are present.
                m_control.TextIndent=val;
            }

            // Iterative implementations required for Enum conversions
            // TextAlignment    (enum 'TextAlign')                    
            if (properties["textalignment"]!=null) 
            {
                m_control.InvalidAttribute = "textalignment";
                bool isVal = false;
                // The same case-insensitive scan over TextAlign values 0 to 3 is used as for
                // items, here applied to the control's default alignment.
                for (int i=0;i<TextAlignCount;i++) 
                {
                    if (properties["textalignment"].ToString().ToLower()==Enum.Parse(typeof(TextAlign),i.ToString()).ToString().ToLower()) 
                    {
                        isVal=true;
                        break;
                    }
                }
                
                if (isVal==false) throw new Exception("Invalid enumeration value");

                m_control.TextAlignment=(TextAlign) Enum.Parse(typeof(TextAlign),CapitalFirst(properties["textalignment"].ToString()));
            }

            // ExpandEffect should be an iterative over the Effects enum
            if (properties["expandeffect"]!=null) 
            {
                m_control.InvalidAttribute = "expandeffect";                
                bool isVal = false;
                // Effects values 0 to 17 are scanned case-insensitively. Setup stops with an
                // exception if nothing matches.
                for (int i=0;i<EffectCount;i++) 
                {
                
                    if (properties["expandeffect"].ToString().ToLower()==Enum.Parse(typeof(Effects),i.ToString()).ToString().ToLower()) 
                    {
                        isVal=true;
                        break;
                    }
                }
                
                if (isVal==false) throw new Exception("Invalid enumeration value");

                m_control.ExpandEffect=(Effects) Enum.Parse(typeof(Effects),CapitalFirst(properties["expandeffect"].ToString()));
            }

            // Orientation should be an iterative over the Orientation enum
            if (properties["orientation"]!=null) 
            {
                m_control.InvalidAttribute = "orientation";
                bool isVal = false;
                // Only the three Orientation values 0 to 2 are tested.
                for (int i=0;i<OrientationCount;i++) 
                {
                    if (properties["orientation"].ToString().ToLower()==Enum.Parse(typeof(Orientation),i.ToString()).ToString().ToLower()) 
                    {
                        isVal=true;
                        break;
                    }
                }
                
                if (isVal==false) throw new Exception("Invalid enumeration value");

                m_control.Orientation=(Orientation) Enum.Parse(typeof(Orientation),CapitalFirst(properties["orientation"].ToString()));
            }
            // Bools
            if (properties["highlightclickeditem"]!=null) 
            {
                m_control.InvalidAttribute = "HighlightClickedItem";
                // Each flag must read "true" or "false" in any letter case, or Convert.ToBoolean
                // throws a FormatException.
                m_control.HighlightClickedItem=Convert.ToBoolean(properties["highlightclickeditem"].ToString());
            }
            if (properties["openonclick"]!=null) 
            {
                m_control.InvalidAttribute = "OpenOnClick";
                m_control.OpenOnClick=Convert.ToBoolean(properties["openonclick"].ToString());
            }
            if (properties["enableaccesscontrollist"]!=null) 
            {
                m_control.InvalidAttribute = "enableaccesscontrollist";
                m_control.EnableAccessControlList=Convert.ToBoolean(properties["enableaccesscontrollist"].ToString());
            }
            if (properties["postback"]!=null) 
            {
                m_control.InvalidAttribute = "postback";
                m_control.PostBack=Convert.ToBoolean(properties["postback"].ToString());
            }
            if (properties["scrollable"]!=null) 
            {
                m_control.InvalidAttribute = "scrollable";
                // Scrollable is the last setting applied. An exception in any earlier block leaves
                // this and every later setting unapplied, while settings applied before that point
                // stay on the control.
                m_control.Scrollable=Convert.ToBoolean(properties["scrollable"].ToString());
            }
            
        }

        /// <summary>
        /// Returns a string with the first character converted to uppercase
        /// </summary>
        /// <param name="inString">The string to convert</param>
        /// <returns>The converted string</returns>
        private string CapitalFirst(string inString) 
        {
            // "aBC" becomes "A" + "bc" = "Abc". An empty string would throw in Substring(0,1). The
            // callers only pass values that already matched an enum name, so the input always has
            // at least one character.
            return inString.Substring(0,1).ToUpper() + inString.Substring(1).ToLower();
        }
    }
}
