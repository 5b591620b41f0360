using System;
using System.Collections;

namespace EvvaLix.ASPMenu
{
	/// <summary>
	/// A Menu Group contains MenuItem objects
	/// </summary>
	public class MenuGroup
	{
		private const int DefaultGroupWidth = 150;

		//Menu Items
		private ArrayList _items ; 

		//Parent web control
		private ASPMenu _webCtrl;

		//Userlist, a list of users or roles, to be compared with Page.User 
		private ArrayList _userlist;

		//Parent Item 
		private MenuItem _parentItem;
		
		//MenuGroup Identifier
		private string _id; 
		//Visible height of the group
		private int _scrollHeight;//visibleheight
		//Group CSS class
		private string _groupCss;//groupcss
		//effect for expanding the group
		private Effects _expandEffect;//expandeffect
		//effect duration
		private int _effectDuration;//effectduration
		//true if group is visible
		private bool _visible = true;
		//Group Width 		
		private int _width;//width
		//Group Transparency
		private int _opacity;
		//Text Indentation
		private int _textIndent;//textindent
		/// <summary>
		/// Taken from the menuitem column and used by AssociateGroups to find the parent. It stays
		/// unset for the root and for groups built in code.
		/// </summary>
		private string _parentItemKey;//menuitem

		/// <summary>
		/// Consructs a new MenuGroup and associates it with the parent web control
		/// </summary>
		/// <param name="control">Reference to the ASPMenu parent control.</param>
		public MenuGroup(ASPMenu control)
		{
			//Asign vital information to class level variables
			_effectDuration = control.EffectDuration;
			_expandEffect = control.ExpandEffect;
			// The group width starts from the control's MenuItemWidth.
			_width = control.MenuItemWidth;
			// The scroll height starts from the control's VisibleHeight.
			_scrollHeight = control.VisibleHeight;
            
			_groupCss = control.MenuGroupCss;
			_opacity= control.Opacity;
			_webCtrl = control;
			//Instantiate vital class level objects and references
			_items = new ArrayList();
			_userlist= new ArrayList();
			_visible = true;
			_parentItem = null;
			_id = "";
			_textIndent = control.TextIndent;
		}

		
	
		/// <summary>
		/// Menu items in enclosing group are stored here. 
		/// </summary>
		public ArrayList Items
		{
			get{return _items;}
		}

		/// <summary>
		/// User Name (or Role, if you will) used to let the
		/// correct users see these menu items. Want everyone to see/use these menu items, leave this list empty in this collection.
		///
		/// </summary>
		public ArrayList UserList
		{
			// The setter replaces the whole list object. Callers holding the old list no longer
			// affect this group.
			get{return _userlist;}
			set{_userlist = value;}
		}

		/// <summary>
		/// Reference to parent menu item above this group
		/// </summary>
		public MenuItem ParentItem
		{
			get{return _parentItem;}
			set{_parentItem = value;}
		}

		/// <summary>
		/// Identifier of the group
		/// </summary>
		public string ID
		{
			get{return _id;}
			set{_id = value;}
		}
	
		/// <summary>
		/// Visible height of the group in pixels
		/// </summary>
		public int ScrollHeight
		{
			get{return _scrollHeight;}
			set{_scrollHeight = value;}
		}
			
		/// <summary>
		/// The name of the CSS class of the group
		/// </summary>
		public string GroupCss
		{
			get{
				// Never returns null, even when the control's MenuGroupCss was null.
				if(_groupCss == null)
					return String.Empty;
				return _groupCss;
			}
			set{_groupCss = value;}
		}

		/// <summary>
		/// Determines expand/collapse behavior. The height
		/// represents expand and contract. The width
		/// represents expand from left and contract from left. The 
		/// Height_width represents expand vertically then horizontally and
		/// contract in the opposite order. 

		/// </summary>
		public Effects ExpandEffect
		{
			get{return _expandEffect;}
			set{_expandEffect = value;}
		}

		/// <summary>
		/// This represents the length of time in seconds that it will take the menu to expand.
		/// </summary>
		public int EffectDuration
		{
			get{return _effectDuration;}
			set{_effectDuration = value;}
		}

		/// <summary>
		/// True if the group is visible
		/// </summary>
		public bool Visible
		{
			get{return _visible;}
			set{_visible = value;}
		}

		/// <summary>
		/// Group Width refers to an integer value expressed in pixels for the width of every group in the menu. 
		/// </summary>
		public int Width
		{
			get{ return _width;}
			set {_width = value;}
		}

		/// <summary>
		/// The degree of transparency that this group should be. A value
		/// between 1 and 100. One being completely transparent and 
		/// 100 is opaque.
		/// </summary>
		public int Opacity
		{
			get{return _opacity;}
			set{_opacity = value;}
		}

		/// <summary>
		/// Calculation of height of group	using the values the items in
		/// the group has.
		/// </summary>
		public int GroupHeight
		{
			get
			{
				// This is the sum of the visible items' heights. For example, three visible items
				// of 20 and one hidden item of 30 give 60. An empty group gives 0.
				int height = 0;
				foreach( MenuItem item in this.Items)
				{
					if(item.Visible)
						height += item.Height;
				}
				return height;
			}
		}
		
		/// <summary>
		/// Calculation of width of group using the values 
		/// the items in the group impliment.
		/// </summary>
		public int GroupWidth
		{
			get
			{
				// Widths are summed as well, so this is the width of the items laid side by side.
				// For example, two visible items of 100 give 200, not 100.
				int width = 0;
				foreach( MenuItem item in this.Items)
				{
					if(item.Visible)
						width += item.Width;
				}
				return width;

			}
		}

		/// <summary>
		/// Key of the parent menu item of this group
		/// </summary>
		internal string ParentItemKey
		{
			get{return _parentItemKey;}
			set{_parentItemKey = value;}
		}

		/// <returns>True if the group has any images in its items
		///</returns>
		public bool HasImage()
		{
			foreach(MenuItem item in this.Items)
			{
				//if one item has image then stop looking
				if(item.Visible && item.Image != String.Empty)
					return true;
			}
			//In case all items have no images
			return false;
		}

	
		/// <summary>
		/// ItemTextIndent is the number of pixels to indent the item text.
		/// </summary>
		public int TextIndent
		{
			get{return _textIndent;}
			set{_textIndent = value;}
		}

		/// <returns>The number of visible items enclosed in the group.</returns>
		public int CountVisibleItems()
		{
			int answer = 0;
			foreach(MenuItem item in this.Items)
			{
				if(item.Visible)
					answer++;
			}
			return answer;
		}


		/// <returns>True if any items in the group have child groups</returns>
		public bool HasSubGroup()
		{
			foreach(MenuItem item in this.Items)
			{
				//If one of the items have subgroup
				if(item.ChildGroup != null)
					return true;
			}
			//If all items have no Subgroups
			return false;
		}
			

		/// <Summary>
		/// Creates a new menu item with the given caption and adds it to the
		/// items collection of this group. Properties that are not set default
		/// to the menu item properties defined in ASPMenu.
		/// </Summary>
		/// <param name="caption">Caption</param>
		/// <returns>a new menu item</returns>
		public MenuItem MakeItem(string caption)
		{
			// The item is added and gets a ParentGroup back-reference. ChildGroup starts null, so
			// the item is a leaf until a group is attached.
			MenuItem result = new MenuItem(_webCtrl);
			result.Caption = caption;
			this.Items.Add(result);
			result.ParentGroup = this;
			result.ChildGroup = null;
			return result;
		}


		/// <Summary>
		/// Creates a new menu item and adds it to this group.
		/// </Summary>
		/// <param name="caption">Caption</param>
		/// <param name="href">Location the user is redirected to when this item is clicked.</param>
		/// <returns>a new menu item</returns>
		public MenuItem MakeItem(string caption, string href)
		{
			MenuItem result = new MenuItem(_webCtrl);
			result.Caption = caption;
			result.Href = href;
			this.Items.Add(result);
			result.ParentGroup = this;
			result.ChildGroup = null;
			return result;
		}

		/// <returns>
		/// a new menu item added to this group.
		/// </returns>
		public MenuItem MakeItem(string caption,string href, bool enabled)
		{
			MenuItem result = new MenuItem(_webCtrl);
			result.Caption = caption;
			result.Href = href;
			result.Enabled = enabled;
			this.Items.Add(result);
			result.ParentGroup = this;
			result.ChildGroup = null;
			return result;
		}
		
			

		/// <returns>
		/// a new menu item added to this group.
		/// </returns>
		public  MenuItem MakeItem(string caption, string href, bool enabled,bool visible)
		{
			// An item made with visible false stays in Items but is left out of GroupHeight,
			// GroupWidth, HasImage and CountVisibleItems.
			MenuItem result = new MenuItem(_webCtrl);
			result.Caption = caption;
			result.Href = href;
			result.Enabled = enabled;
			result.Visible = visible;
			this.Items.Add(result);
			result.ParentGroup = this;
			result.ChildGroup = null;
			return result;
		}
	}//end class 
}
