using System;
using System.Xml;
using System.Collections;

namespace EvvaLix.ASPMenu 
{
    /// <summary>
    /// Checks element and attribute names against the attributes allowed for the control, groups and items.
    /// </summary>
    internal class AttributeValidator 
    {
        private ArrayList m_SchemaControl;
        private ArrayList m_SchemaItem;
        private ArrayList m_SchemaGroup;

        public AttributeValidator()
        {
            // Each list holds the names allowed for one kind of tag, all in lowercase, because
            // ArrayList.Contains compares strings exactly. The control list starts with "xmlns" so
            // the root tag can declare a namespace and still pass.
            m_SchemaControl = new ArrayList();
            m_SchemaItem= new ArrayList();
            m_SchemaGroup = new ArrayList();

            // Control
            m_SchemaControl.Add("xmlns");
            m_SchemaControl.Add("cssfile");
            m_SchemaControl.Add("menugroupcss");
            m_SchemaControl.Add("disableditemcss");
            m_SchemaControl.Add("menuitemcss");
            m_SchemaControl.Add("menuitemheight");
            m_SchemaControl.Add("menuitemovercss");
            m_SchemaControl.Add("menuitemwidth");
            m_SchemaControl.Add("textalignment");
            m_SchemaControl.Add("effectduration");
            m_SchemaControl.Add("expanddelaytime");
            m_SchemaControl.Add("expandeffect");
            m_SchemaControl.Add("imagesurl");
            m_SchemaControl.Add("offsetx");
            m_SchemaControl.Add("offsety");
            m_SchemaControl.Add("opacity");
            m_SchemaControl.Add("openonclick");
            m_SchemaControl.Add("orientation");
            m_SchemaControl.Add("visibleheight");
            m_SchemaControl.Add("enableaccesscontrollist");
            m_SchemaControl.Add("nestedarrowimage");
            m_SchemaControl.Add("postback");
            m_SchemaControl.Add("scrollable");
            m_SchemaControl.Add("sessionname");
            m_SchemaControl.Add("scrollupimage");
            m_SchemaControl.Add("scrolldownimage");
            m_SchemaControl.Add("textindent");
            m_SchemaControl.Add("iejavascriptfile");
            m_SchemaControl.Add("nnjavascriptfile");
            m_SchemaControl.Add("highlighteditemcss");
            m_SchemaControl.Add("highlightclickeditem");
            m_SchemaControl.Add("nestedgroupoverlay");
            m_SchemaControl.Add("rootgroupoverlay");
            // The lowercased tag names are listed too, so "aspmenu", "menugroup" and "menuitem"
            // are accepted as attribute names.
            m_SchemaControl.Add("aspmenu");            

            // Group
            m_SchemaGroup.Add("effectduration");
            m_SchemaGroup.Add("expandeffect");
            m_SchemaGroup.Add("groupcss");
            m_SchemaGroup.Add("opacity");
            m_SchemaGroup.Add("width");
            m_SchemaGroup.Add("visibleheight");
            m_SchemaGroup.Add("userlist");
            m_SchemaGroup.Add("textindent");
            m_SchemaGroup.Add("menugroup");
            m_SchemaGroup.Add("parentmenuitem");

            // Item
            m_SchemaItem.Add("caption");
            m_SchemaItem.Add("enabled");
            m_SchemaItem.Add("height");
            m_SchemaItem.Add("href");
            m_SchemaItem.Add("itemcss");
            m_SchemaItem.Add("itemovercss");
            m_SchemaItem.Add("disableditemcss");
            m_SchemaItem.Add("statusbartip");
            m_SchemaItem.Add("textalignment");
            m_SchemaItem.Add("width");
            m_SchemaItem.Add("userlist");
            m_SchemaItem.Add("image");
            m_SchemaItem.Add("target");
            m_SchemaItem.Add("customid");
            // Items accept both "menuitem" and "menugroup", while groups accept only "menugroup".
            m_SchemaItem.Add("menuitem");
            m_SchemaItem.Add("menugroup");
        }

        /// <summary>
        /// Verify that the tag name of the current tag being processed is one of ASPMenu, MenuItem or MenuGroup
        /// </summary>
        /// <param name="reader">The XmlReader instance extracting nodes during parsing</param>
        /// <returns>True if the element name exists in the schema, False otherwise</returns>
        public bool IsValidXmlElement(XmlTextReader reader) 
        {
            // This is an exact, case-sensitive match on the tag name, unlike the attribute checks,
            // which lowercase first. For example, "menuitem" fails here.
            if (reader.Name != "ASPMenu" && reader.Name !="MenuItem" && reader.Name !="MenuGroup") return false;

            return true;
        }

        /// <summary>
        /// Verify that the attributes of the current tag being processed so that it conform to the valid attributes for the ASPMenu control
        /// </summary>
        /// <param name="reader">The XmlReader instance extracting nodes during parsing</param>
        /// <returns>True if the attributes are valid for the ASPMenu control, False otherwise</returns>
        public bool IsValidXmlControlAttribute(XmlTextReader reader) 
        {
            // A tag with no attributes always passes.
            if (reader.HasAttributes) 
            {
                // Starting from the element, the first call moves to its first attribute, so every
                // attribute is checked in document order.
                while (reader.MoveToNextAttribute()) 
                {
                    // Names are lowercased before the lookup, so "CssFile" and "cssfile" are both
                    // accepted.
                    if (!m_SchemaControl.Contains(reader.Name.ToLower()))
                    {
                        // Returning here leaves the reader on the rejected attribute, so
                        // reader.Name still gives its name.
                        return false;
                    }
                }
            }
            // This puts the reader back on the first attribute for the caller. With no attributes
            // it returns false and the reader stays on the element.
            reader.MoveToFirstAttribute();
            return true;
        }

        /// <summary>
        /// Verify that the attributes of the current tag being processed so that it conform to the valid attributes for the ASPMenu MenuGroup
        /// </summary>
        /// <param name="reader">The XmlReader instance extracting nodes during parsing</param>
        /// <returns>True if the attributes are valid for a MenuGroup control, False otherwise</returns>
        public bool IsValidXmlGroupAttribute(XmlTextReader reader) 
        {
            if (reader.HasAttributes) 
            {
                while (reader.MoveToNextAttribute()) 
                {
                    // This uses the same walk and leaves the reader in the same positions as
                    // IsValidXmlControlAttribute, but checks against the group list.
                    if (!m_SchemaGroup.Contains(reader.Name.ToLower()))
                    {
                        return false;
                    }
                }
            }
            reader.MoveToFirstAttribute();
            return true;
        }

        /// <summary>
        /// Verify that the attributes of the current tag being processed so that it conform to the valid attributes for the ASPMenu MenuItem
        /// </summary>
        /// <param name="reader">The XmlReader instance extracting nodes during parsing</param>
        /// <returns>True if the attributes are valid for a MenuItem control, False otherwise</returns>
        public bool IsValidXmlItemAttribute(XmlTextReader reader) 
        {
            if (reader.HasAttributes) 
            {
                while (reader.MoveToNextAttribute()) 
                {
                    // This uses the same walk and leaves the reader in the same positions as
                    // IsValidXmlControlAttribute, but checks against the item list.
                    if (!m_SchemaItem.Contains(reader.Name.ToLower())) 
                    {
                        return false;
                    }
                }
            }
            reader.MoveToFirstAttribute();
            return true;
        }

        /// <summary>
        /// Verify that an attribute name is valid for the ASPMenu control
        /// </summary>
        /// <param name="attribute">The attribute name to check</param>
        /// <returns>True if the attribute is valid for the ASPMenu control, False otherwise</returns>
        public bool IsValidDbControlAttribute(string attribute) 
        {
            // No lowercasing is done here, so the name must already be lowercase. A null name
            // returns false.
            return m_SchemaControl.Contains(attribute);
        }

        /// <summary>
        /// Verify that an attribute name is valid for the ASPMenu MenuGroup
        /// </summary>
        /// <param name="attribute">The attribute name to check</param>
        /// <returns>True if the attribute is valid for a MenuGroup control, False otherwise</returns>
        public bool IsValidDbGroupAttribute(string attribute) 
        {
            // This is case-sensitive, as in IsValidDbControlAttribute.
            return m_SchemaGroup.Contains(attribute);
        }

        /// <summary>
        /// Verify that an attribute name is valid for the ASPMenu MenuItem
        /// </summary>
        /// <param name="attribute">The attribute name to check</param>
        /// <returns>True if the attribute is valid for a MenuItem control, False otherwise</returns>
        public bool IsValidDbItemAttribute(string attribute) 
        {
            // This is case-sensitive, as in IsValidDbControlAttribute.
            return m_SchemaItem.Contains(attribute);
        }

    }
}
