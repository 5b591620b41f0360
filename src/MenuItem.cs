using System;
using System.Web.UI;
using System.Collections;

namespace EvvaLix.ASPMenu
{
	/// <summary>
	/// A MenuItem is the item located in MenuGroup, <br/>
	/// it contains properties that make up the look and feel of the item.
	/// A MenuItem can also have a reference to a child menu group if this item expands
	/// to a submenu. The MenuItem also has a reference to the parent group it is contained
	/// in.
	/// </summary>
	public class MenuItem
	{
		//Reference to the parent control ASPMenu
		private ASPMenu _webCtrl;

		//Identifier
		private string _id;  

		//true if the item is highlighted
		private bool _highlight = false;

		//Custom identifier
		private string _customid;

		//Alignment
		private TextAlign _textAlignment;//textalignment

		//Userlist
		private ArrayList _userlist;

		//Parent container group
		private MenuGroup _parentGroup;

		//Subgroup
		private MenuGroup _childGroup;
	
		//CSS link
		private string _itemCss;//itemcss

		//CSS link for disabled item
		private string _disabledItemCss;//disableditemcss

		//CSS link for the ItemsOver  
		private string _itemOverCss; //itemovercss 

		//Enabling for the item over this must be true 
		private bool _enabled;//Enabled 

		//Indicates the height of every item in  points
		private int _height; //height

		//Width of the item
		private int _width; //width

		//Url link for the HREF
		private string _href;

		//If not empty src attribute of image to display in ASPMenu
		private string _image;

		//Caption value 
		private string _caption;

		//Target Window / Frame - sets target attribute in anchor tag in the cell
		private Target _target;

		//String of text to be displayed in the 
		//status bar of the browser
		private string _statusBarTip;
		
		//True if this item can be seen on the screen
		private bool _visible = true;
		//The item reference to the containing group
		private string _parentGroupKey;

		/// <summary>
		/// Complete contructor for MenuItems. This constructor
		/// sets all the default values with the control.
		/// </summary>
		/// <param name="control">Represents the control</param>
		public MenuItem(ASPMenu control)
		{
			//Assign all the class level variables
			_webCtrl = control;
			// Control-wide defaults are copied once, here. Changing them on the control later does
			// not reach items already built, and anything set after construction replaces them.
			_itemCss = control.MenuItemCss;
			_itemOverCss = control.MenuItemOverCss;
			_disabledItemCss = control.DisabledItemCss;
			_height = control.MenuItemHeight;
			_width = control.MenuItemWidth;
			// UserList starts as an empty list, never null, until the setter replaces it.
			this._userlist = new ArrayList();
			_textAlignment = control.TextAlignment;
			_customid = String.Empty;
			_highlight= false;
			// Target._self reaches the openLink call as the string "_self".
			_target = Target._self;
			_enabled = true;
			_parentGroup = null;
			_childGroup = null;
			// Strings start empty rather than null. The renderer calls Href.ToUpper() and compares
			// Image with string.Empty, so a null Href would throw there.
			_href = "";
			_id = "";
			_image = "";
			_statusBarTip = "";
			_caption = "";
			_visible = true;
		}



		//***************************************************************
		// PROPERTIES
		//***************************************************************

		/// <summary>
		///Allows a web form developer to assign an arbitrary string as 
		/// the primary identifier for a menu item. This propery has no
		/// absolute need to be either Identical or unique.
		/// </summary>
		public string CustomID
		{
			get
			{
				return _customid;
			}
			set
			{
				_customid = value;
			}
		}

		/// <summary>
		/// Identifier object of the item
		/// </summary>
		public string ID
		{
			// ID is written unencoded as the HTML id and as the first quoted argument of every
			// client script call for this item.
			get{return _id;}
			set{_id = value;}
		}

		/// <summary>
		/// Allows a program to set the visible dynamic css to a item
		/// to build dynamic effects like items being highlighted or
		/// the users current location being highlighted on a menu.
		/// </summary>
		public bool Highlight
		{
			get{
				return _highlight;
			}
			set{
				_highlight = value;
			}
		}

		/// <summary>
		/// Target Window/Frame to redirect to
		/// </summary>
		public Target Target
		{
			get{return _target;}
			set{_target = value;}
		}

		/// <summary>Roles or users that this item is visible to.</summary>
		public ArrayList UserList
		{
			get{return _userlist;}
			set{_userlist = value;}
		}
		

		/// <summary>
		/// Reference to parent group
		/// </summary>
		public MenuGroup ParentGroup
		{
			get{return _parentGroup;}
			set{_parentGroup = value;}
		}
		

		/// <summary>
		/// Child group reference if this item expands
		/// to a submenu group
		/// </summary>
		public MenuGroup ChildGroup
		{
			get{return _childGroup;}
			set{_childGroup = value;}
		}
		

		/// <summary>
		/// The name of the CSS class that this item should implement
		/// </summary>
		public string ItemCss
		{
			get{return _itemCss;}
			set{_itemCss = value;}
		}

		/// <summary>
		/// Disabled item CSS class
		/// </summary>
		public string DisabledItemCss
		{
			get{return _disabledItemCss;}
			set{_disabledItemCss = value;}
		}

		/// <summary>
		/// CSS Class to use when the mouse passes over this item
		/// </summary>
		public string ItemOverCss
		{
			get{return _itemOverCss;}
			set{_itemOverCss = value;}
		}

		/// <summary>
		/// True to make the item clickable and selectable by the user
		/// </summary>
		public bool Enabled
		{
			get{return _enabled;}
			set{_enabled = value;}
		}

		/// <summary>
		/// The height of the item in pixels
		/// This value will override the group height or the control height
		/// </summary>
		public int Height
		{ 
			// Written as the CSS height in pixels; 20 gives "height: 20px".
			get{ return _height;}
			set{_height = value;}
		}
		

		/// <summary>
		/// The width of the item in pixels
		/// </summary>
		public int Width
		{ 
			// Only root-level cells use this as their width; other items fill 100% of their row.
			get{ return _width;}
			set{_width = value;}
		}
		
		/// <summary>
		/// The URL that a user is redirected to when this item is clicked
		/// </summary>
		public string Href
		{ 
			// The value "postback", in any letter case, makes the item post back instead of
			// following a link when the control's PostBack is on.
			get{ return _href;}
			set{_href = value;}
		}

		/// <summary>
		///  The source of an image for a clickable button
		/// </summary>
		public string Image
		{
			get{ return _image;}
			set {_image = value;}
		}
			
			

		/// <summary>
		/// The caption string for the text link of a menu item button
		/// </summary>
		public string Caption
		{
			get{return _caption;}
			set{_caption = value;}
		}
			
		/// <summary> 
		/// Text to be displayed in the status bar of the browser.
		/// </summary>
		public string StatusBarTip
		{
			get{return _statusBarTip;}
			set{_statusBarTip = value;}
		}
		
			
		/// <summary>
		/// True if the item can be seen by a user
		/// </summary>
		public bool Visible
		{ 
			get{ return _visible;}
			set{_visible = value;}
		}

		/// <summary>
		/// Setting for the alignment right, left or center of the text caption link
		/// </summary>
		public TextAlign TextAlignment
		{
			get{return _textAlignment;}
			set{_textAlignment = value;}
		}
			

		//ParentGroupKey constains the name of the containing group in string form
		internal string ParentGroupKey 
		{
			get{return _parentGroupKey;}
			set{_parentGroupKey = value;}
		}
		
		
		/// <returns>a new Menugroup that is associated with this menu item.</returns>
		public MenuGroup MakeGroup()
		{
			// Links both ways and replaces any existing ChildGroup. The replaced group's
			// ParentItem still points at this item.
			MenuGroup mgroup = new MenuGroup(_webCtrl);
			this.ChildGroup = mgroup;
			mgroup.ParentItem = this;
			return mgroup;
		}

		/// <returns>true if the item has a child group</returns>
		public bool HasChildGroup()
		{
			// False for a child group that exists but is hidden or has no visible items, so such
			// an item gets no nested arrow. The null check must stay first so the short-circuit
			// protects the other two.
			return (this.ChildGroup != null && this.ChildGroup.Visible && this.ChildGroup.CountVisibleItems() != 0);
		}		
	}//end class
}
