using System;
using System.Text;
using System.Security.Principal;
using System.Web;
using System.Data.OleDb;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Drawing;
using EvvaLix.ASPMenu;

namespace EvvaLix.ASPMenu{  
	///<summary>
	/// Web control that renders a dynamic DHTML menu.
	///</summary>
	[ToolboxData("<{0}:ASPMenu runat=server></{0}:ASPMenu>"),DefaultProperty("XmlFile"),DefaultEvent("Click"),Designer(typeof(ASPMenuDesigner))]
	public class ASPMenu : WebControl,IPostBackEventHandler,IPostBackDataHandler
	{			
		#region Member variables
		///<summary>
		/// Output text holder
		///</summary>
		private StringBuilder htmlOutput = new StringBuilder();
		///<summary>
		/// Renders the menu groups and items for the detected browser
		///</summary>
		private MenuRenderer renderer;
		///<summary>
		/// Holds the reference to the advert interface
		///</summary>
		private AdvertisementSelector adv;
		///<summary>
		/// Holds the initial structure of menu groups and items
		///</summary>
		private MenuGroup rootGroup = null;
		///<summary>
		/// Validates the control's settings and holds the error message
		///</summary>
		private MenuValidator validator;
		///<summary>
		/// Supplies the client script for the detected browser
		///</summary>
		private BrowserScriptLoader scriptLoader;
		///<summary>
		/// Event click event handler
		///</summary>
		private ASPMenuEventHandler _Click;
		///<summary>
		///  Loads the menu structure from the XML file
		///</summary>
		private MenuParser xmlParser;
		///<summary>
		/// Loads the menu structure from the database
		///</summary>
		private MenuDataLoader databaseLoader;
		///<summary>
		/// Whether the requesting browser is supported
		///</summary>
		private bool readyToRender;
		///<summary>
		/// Determine whether the control is ready for rendering.
		///</summary>
		private bool isRendering = true;
		///<summary>
		/// Source selection for data retrieval
		///</summary>
		private Source source;
		///<summary>
		/// Holds the itemID associated with the current postback
		///</summary>
		private  string itemID;
		///<summary>
		/// Name of the attribute being applied, for the message when XML parsing fails
		///</summary>
		private string invalidAttribute = null;
		///<summary>
		/// Overlay setting for the root group
		///</summary>
		private int rootGroupOverlay;
		///<summary>
		/// Overlay setting for the nested groups
		///</summary>
		private int nestedGroupOverlay = 999;
		///<summary>
		/// Is the hightlight feature enabled
		///</summary>
		private bool highlight = false;
		///<summary>
		/// The arrow image used for parent items
		///</summary>
		private string nestedArrowImageValue = String.Empty;
		///<summary>
		/// Relative url of the images
		///</summary>
		private string imageValue = String.Empty;
		///<summary>
		/// Value of the image when the menu is scrolled up
		///</summary>
		private string scrollUpValue = String.Empty;
		///<summary>
		/// Value of the image when the menu is scrolled down
		///</summary>
		private string scrollDownValue = String.Empty;
		///<summary>
		/// Name of session variable holding user groups
		///</summary>
		private string sessionNameValue = "ASPMenuUser";
		///<summary>
		/// Is access control list enabled?
		///</summary>
		private bool acl = false;
		///<summary>
		/// Is postback allowed for items with a server function attached?
		///</summary>
		private bool postbackValue = false;
		///<summary>
		/// Space from the left of the menu to place the item caption
		///</summary>
		private int indentValue = 10;
		///<summary>
		/// The horizontal offset from the parent item
		///</summary>
		private int offsetX = 0;
		///<summary>
		/// The vertical offset from the parent item
		///</summary>
		private int offsetY = 0;
		///<summary>
		/// Orientation of the menu
		///</summary>
		private Orientation layoutOrientation = Orientation.Vertical;
		///<summary>
		/// css class applied to all disabled items
		///</summary>
		private string disabledCSSValue = "MenuDisabledItem";
		///<summary>
		/// String representing the menu group css 
		///</summary>
		private string menuGroupValue = "MenuGroup";
		///<summary>
		/// String representing the menu item css 
		///</summary>
		private string menuItemValue = "MenuItem";
		///<summary>
		/// String representing the menu item css when mouse is over item
		///</summary>
		private string menuItemOverValue = "MenuItemOver";
		///<summary>
		/// String representing the highlighted item
		///</summary>
		private string highlightedItemValue = "MenuHighlightedItem";
		///<summary>
		/// Height of the menu items in pixels
		///</summary>
		private int heightValue = 30;
		///<summary>
		/// Width of the menu items in pixels
		///</summary>
		private int widthValue = 150; 
		///<summary>
		/// The transparency value for the menus
		///</summary>
		private int transparencyValue = 100;
		///<summary>
		/// Relative path to XML file
		///</summary>
		private string xmlfileValue = String.Empty;
		///<summary>
		/// Connection string to the database
		///</summary>
		private string connectionStringValue = String.Empty;
		///<summary>
		/// Height of the menu visible container 
		///</summary>
		private int visibleHeightValue = 120;
		///<summary>
		/// Url to css file location
		///</summary>
		private string cssLoc = "";
		///<summary>
		/// Relative url to location of IE JS file
		///</summary>
		private string IEJS = "";
		///<summary>
		/// Relative url to location of N NJS file
		///</summary>
		private string NNJS = "";
		///<summary>
		/// Direction of text alignment for menu item captions
		///</summary>
		private TextAlign textAlignValue = TextAlign.Left;
		///<summary>
		/// The method that defines opening a menu group is controlled by mouse over or mouse click
		///</summary>
		private bool openOnClickValue = false;
		///<summary>
		/// Milliseconds a group remains visible after mouse out
		///</summary>
		private int effectDuration = 50;
		///<summary>
		/// Milliseconds to wait before a group is shown
		///</summary>
		private int expandDelayValue = 50;
		///<summary>
		/// Is scrolling enabled?
		///</summary>
		private bool scrollable = false;
		///<summary>
		/// Type of menu rendering effect if any
		///</summary>
		private Effects expandEffect = Effects.None;
		#endregion
		
		///<summary>
		/// Click event handler
		///</summary>
		public event ASPMenuEventHandler Click
		{
			// The synchronized accessors lock on the control instance while a handler is added or
			// removed.
			[MethodImpl(MethodImplOptions.Synchronized) ]
			add
			{
				this._Click += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized) ]
			remove
			{
				this._Click -= value;
			}
		}
		///<summary>
		/// Default Constructor
		///</summary>
		public ASPMenu()
		{
			validator = new MenuValidator(this);
			adv = new AdvertisementSelector(this);
			// Settings go through the properties so their range checks apply. Height is the
			// WebControl Unit height, not MenuItemHeight.
			OffsetX = 0;
			OffsetY = 0;
			Orientation = Orientation.Vertical;
			TextAlignment = TextAlign.Left;
			VisibleHeight = 120;
			DatabaseConnectionString = string.Empty;
			Height = 23;
			// The root group value is set below the nested group default of 999.
			rootGroupOverlay = 555;
			HighlightClickedItem = false;
			imageValue = "images/";
			NestedArrowImage = "right.gif";
			ScrollDownImage =  "down.gif";
			ScrollUpImage =  "up.gif";
			NNJS = "";
			IEJS = "";
			xmlfileValue = "";
			source = Source.XML;
			acl = false;
			postbackValue = false;
			SessionName = "ASPMenuUser";
		}
		///<summary>
		/// Defines a menu item's unique identifier that represents its position in XML tree.
		///</summary>
		///<param name="mg">Menu group invoking this item</param>
		///<param name="mi">Menu item being set</param>
		///<param name="item_num">Menu item position in parent group</param>
		private void SetItemID(MenuGroup mg, MenuItem mi, int item_num)
		{
			// Generate item's unique identifier
			if(item_num < 10)
			{
				// Positions are padded to two digits. Group "Menu1_00" with item 3 gives
				// "Menu1_00_03", and item 12 gives "Menu1_00_12". Positions of 100 or more yield
				// three digits.
				mi.ID = mg.ID + "_0" + item_num;
			}
			else
			{
				mi.ID = mg.ID + "_" + item_num;
			}
		}
		///<summary>
		/// Determines whether the group is visible based on website user list and group user list
		///</summary>
		///<param name="mg">Menu group being verified for visibility</param>
		///<returns>A value indicating whether the menu is visible.</returns>
		private bool SecurityCheck(MenuGroup mg)
		{
			// An empty user list makes the group visible to every user. The session value may hold
			// several codes separated by ';', and one match is enough.
			bool visibility = false;
		
			if(EnableAccessControlList == true)
			{
				if(Page.Session[sessionNameValue]!=null)
				{
					//split the username on the semicolon
					string [] User = Page.Session[sessionNameValue].ToString().Split(new Char [] { ';' });
					//test to see if any of the user codes are in control's user list 
					foreach(string usr in User)
					{
						if(mg.UserList.Contains(usr) || mg.UserList.Count == 0)
							visibility =true;
					}
					return visibility;
				}
				else
				{
					//Without a user in session the group is visible only if it has no user list
					visibility = (mg.UserList.Count == 0);
					return visibility;
				}
			}

			// With the access control list disabled every group passes.
			return true;
		}
		///<summary>
		/// Determines whether the item is visible based on website user list and group user list
		///</summary>
		///<param name="mi">Menu item being verified for visibility.</param>
		///<returns>A value indicating whether the item should be visible</returns>
		private bool SecurityCheck(MenuItem mi)
		{
			bool visibility = false;
		
			// If ACL is being used to stylize the tree
			if(EnableAccessControlList == true)
			{
				// Get  user code
				if( Page.Session[sessionNameValue] != null )
				{
					//Split the username on ; and see if any of them match the list
					string [] usrarray = Page.Session[sessionNameValue].ToString().Split(new Char [] { ';' });

					foreach(string usr in usrarray)
					{
						// Items follow the group rule: an empty list or any matching session code
						// makes the item visible.
						if(mi.UserList.Contains(usr) || mi.UserList.Count == 0)
							visibility =true;
					}
				}
				else if(mi.UserList.Count == 0)
				{
					// Without a session user, only items with no user list are shown.
					visibility = true;
				}
			}
			else
			{
				return true;
			}
			return visibility;
		}

		///<summary>
		/// Determines whether the item is the one clicked on the last postback
		///</summary>
		///<param name="itemIdValue">Identifier of the item being checked</param>
		private bool IsClickedItem(string itemIdValue)
		{
			// itemID comes from OnClick during the postback event and is compared against the IDs
			// assigned on this request.
			return (itemID == itemIdValue);
		}
		/// <summary>
		/// Assigns identifiers, visibility and highlighting to the menu tree
		/// </summary>
		private void SetupRootGroup()
		{
			string path = this.Parent.GetType().ToString();
			
			//Verify whether control is loaded within a user control
			if (path.EndsWith("ascx"))
			{
				// Compiled user control type names end in "ascx". Prefixing the parent ID keeps
				// IDs distinct when menus sit inside user controls. This must stay in step with
				// the ssName built in OnPreRender, which the startup script passes to setupSpan.
				RootGroup.ID = this.Parent.ID + "_" + this.ID + "_" + "00";
			}
			else
			{
				RootGroup.ID = this.ID + "_00";
			}

			// i counts visible items only, so hidden items take no position. The IDs of later
			// items shift when visibility changes between requests.
			int i = 0;

			// The && keeps a group already hidden by its data hidden and skips the session lookup
			// for it.
			RootGroup.Visible = RootGroup.Visible && SecurityCheck(RootGroup);
			
			if(RootGroup.Visible == true)
			{
				// Cycle through the MenuItems in the RootGroup
				foreach(MenuItem mi in RootGroup.Items)
				{
					mi.Visible = mi.Visible && SecurityCheck(mi);
					if(mi.Visible == true)
					{
						// set the item's id
						SetItemID(RootGroup, mi,i);
				
						// if highlight property is set to true and the clicked item is the current item
						mi.Highlight = HighlightClickedItem && IsClickedItem(mi.ID);
					
						// if menuitem is nested, get the nested group
						if(mi.ChildGroup != null)
						{	
							// recursive call to nested group's method
							if(i<10)
							{
								// A nested group's ID is the parent group ID plus the padded
								// position with no underscore. Root "Menu1_00" at position 2 gives
								// group "Menu1_0002", while the item holding it is "Menu1_00_02".
								SetupChildGroup(RootGroup.ID + "0" + i , mi.ChildGroup);
							}
							else
							{
								SetupChildGroup(RootGroup.ID + i , mi.ChildGroup);
							}
						}

						i++;
					}
					else
					{
						// HideItem also hides every nested group and item, so none of the subtree
						// is rendered.
						HideItem(mi);
					}
					
				
				}		
			}
		
		}

		///<summary>
		///  Assigns identifiers, visibility and highlighting to a nested group
		///</summary>
		///<param name="groupID">ID assigned to the group</param>
		///<param name="group">Nested group to set up</param>
		private void SetupChildGroup(string groupID, MenuGroup group)
		{
			group.ID = groupID;
			
			// Child Items 
			int i = 0;
			group.Visible = group.Visible && SecurityCheck(group);
			if(group.Visible == true)
			{
				foreach(MenuItem mi in group.Items)
				{
					mi.Visible = mi.Visible && SecurityCheck(mi);
					if(mi.Visible == true)
					{
						// set the item's id
						SetItemID(group , mi,i);
					
						// if highlight property is set to true and the clicked item is the current item
						mi.Highlight = HighlightClickedItem && IsClickedItem(mi.ID);

						// if menuitem is nested, get the nested group
						if(mi.ChildGroup != null)
						{	
							// recursive call to nested group's method
							if(i<10)
							{
								SetupChildGroup(group.ID + "0" + i, mi.ChildGroup);
							}
							else
							{
								SetupChildGroup(group.ID + i, mi.ChildGroup);
							}
						}
						i++;
					}
					else
					{
						HideItem(mi);
					}
				}
			} 
		}
		
		///<summary>
		/// Hides the item and everything nested below it
		///</summary>
		///<param name="currentItem">Menu item to be hidden</param>
		public void HideItem(MenuItem currentItem)
		{
			currentItem.Visible = false;

			if(currentItem.ChildGroup != null)
			{
				currentItem.ChildGroup.Visible = false;
				foreach(MenuItem mi in currentItem.ChildGroup.Items)
				{
					HideItem(mi);
				}
			}
		}
		///<summary>
		/// Selects the renderer and client script for the requesting browser.
		/// Returns false when the browser is not supported.
		///</summary>
		private bool DetermineBrowser()
		{
			// Without a page or request the browser counts as unsupported.
			if( Page != null && Page.Request != null )
			{
				System.Web.HttpBrowserCapabilities bc = Page.Request.Browser;
				
				// Get Browser String
				string browser = bc.Type.ToUpper();
			
				// determine whether the client supports javascript
				bool supportsJavaScript = bc.EcmaScriptVersion.CompareTo(new Version(1, 2)) >= 0;
			
				//  Get a major version number.
				int majorVersion = bc.MajorVersion;
				// Browsers reporting an ECMAScript version below 1.2 are unsupported. The type is
				// upper-cased so the substring tests ignore case. IE is tested first, so any type
				// containing "IE" takes that branch.
				if(supportsJavaScript == true)
				{
					if(browser.IndexOf("IE") != -1 && majorVersion >= 4 )
					{
						this.renderer = new ScrollingMenuRenderer();
						this.scriptLoader = new BrowserScriptLoader(WebBrowser.IE , this);
						return true;
					}
					else if(browser.IndexOf("NETSCAPE") != -1 && majorVersion >= 5)
					{
						this.renderer = new SimpleMenuRenderer();
						this.scriptLoader = new BrowserScriptLoader(WebBrowser.NN,this);
						// Netscape gets the simple renderer, and scrolling is switched off for it.
						this.Scrollable = false;
						return true;
					}
					else if(browser.IndexOf("OPERA") != -1 && majorVersion >= 7)
					{
						// Opera shares the NN client script with Netscape.
						this.renderer = new SimpleMenuRenderer();
						this.scriptLoader = new BrowserScriptLoader(WebBrowser.NN,this);
						return true;
					}
				}
				else
				{
					return false;
				}
				
		
				// Browser is unknown
				return false;
			}
			else
			{
				return false;
			}
		}
		///<summary>
		/// Renders the allmenu to the client using string concatenation
		///</summary>
		private void RenderAllMenusWithstringbuilder(MenuGroup mg)
		{

			// A group with no visible items is skipped together with its whole subtree. Divs are
			// appended depth first, so a group precedes every group nested under it.
			if (mg.Visible == true && mg.CountVisibleItems() > 0)
			{
				htmlOutput.Append(CreateMenu(mg));

				foreach(MenuItem mi in mg.Items)
				{
					if (mi.ChildGroup != null)
					{
						RenderAllMenusWithstringbuilder(mi.ChildGroup);
					}

				}
			}
		}
		///<summary>
		/// Formats the div tag that rendering the menugroup
		///</summary>
		///<param name="group">MenuGroup being formatted</param>
		///<returns>A string representing the formatted div tag</returns>
		private string CreateMenu(MenuGroup group)
		{
			StringBuilder htmlDiv = new StringBuilder();

			// Both flags are taken over the whole group, so each item is set up knowing whether
			// any item in its group has an image or a child group.
			bool hasImage = group.HasImage();

			bool hasSubGroup = group.HasSubGroup();

			foreach(MenuItem mi in group.Items)
			{
				if(mi.Visible == true)
				{
					htmlDiv.Append(renderer.SetupItem(mi, this, hasImage, hasSubGroup, group));
				}

			}

			return renderer.SetupDiv(htmlDiv, this, group);
		}
		///<summary>
		/// Determines which source to use to render control
		///</summary>
		private void ProcessXMLorDB()
		{
			switch(source)
			{
				case Source.XML:

					this.xmlParser= new MenuParser(this);
					// MapPath resolves XmlFile relative to the current request. Source values
					// other than these two load nothing and leave RootGroup unchanged.
					xmlParser.LoadFile(Page.Server.MapPath(this.XmlFile));
					break;
				case Source.Database:
					this.databaseLoader = new MenuDataLoader(this);
					databaseLoader.LoadDatabase(this.DatabaseConnectionString);
					break;
			}
			
		}
		/// <summary>
		/// Handles the post back event raising for the control.
		/// </summary>
		void IPostBackEventHandler.RaisePostBackEvent(string arg)
		{
			OnClick(arg);
		}
		/// <summary>
		/// Restores the xml file name posted back by the hidden field and reloads the menu.
		/// </summary>
		/// <param name="postDataKey"></param>
		/// <param name="postCollection"></param>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{	
			// Read the xml file name from the posted hidden field
			string fieldName = this.UniqueID + ":" + "xmlfile";
			// The field name must match the hidden input written in RenderContents. It does not
			// equal the control's UniqueID, so LoadPostData is reached only because OnPreRender
			// registers the control with RegisterRequiresPostBack.
			if((postCollection[fieldName] != null) )
			{
				
				// ValidateEvent below throws when the posted value differs from the one registered
				// with RegisterForEventValidation while rendering.
				xmlfileValue = postCollection[fieldName];
				// Only the file name that was rendered into the hidden field is taken back
				Page.ClientScript.ValidateEvent(fieldName, xmlfileValue);
				
				if(Page.IsPostBack)
				{
					ProcessXMLorDB();
				}
			}
			
			// Returning false means ASP.NET never calls RaisePostDataChangedEvent for this
			// control.
			return false;
		}
		/// <summary>
		/// The RaisePostDataChangedEvent methodRaises the postback event that indicates to the object that the posted data has changed.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}
		/// <summary>
		/// The OnClick method that raises the ASPMenu.Click event.
		/// </summary>
		public void OnClick(string item_ID_Caption)
		{

			string [] toks;
			string itemID, caption,customID;

			// The argument must be "itemID;caption;customID". Fewer than three parts throws
			// IndexOutOfRangeException, and parts after the third are ignored.
			toks = item_ID_Caption.Split(new Char [] { ';' });
	
			itemID = toks[0];
			caption = toks[1];
			customID = toks[2];
			// Stored before the handlers run so that SetupRootGroup, which runs later in
			// OnPreRender, can highlight the clicked item.
			this.itemID = itemID;

 
			if (_Click != null)
			{
				_Click(this, new ASPMenuEventArgs(itemID, caption, customID));
			}

		}
		///<summary>
		/// Access to the invalid attribute message raised by .NET
		///</summary>
		public string InvalidAttribute
		{
			set
			{
				invalidAttribute = value;
			}
		}		
		///<summary>
		/// Defines the data source to generate the menu content from.
		///</summary>
		[Description("Defines the data source to generate the menu content from."), Category("Data")]
		public Source DataSource
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
			}
		}

		/// <summary>
		/// Gets or sets the root menu group
		/// </summary>
		[Browsable(false)]		
		public MenuGroup RootGroup
		{
			get
			{
				return this.rootGroup;
			}
			set
			{
				this.rootGroup = value;
			}
		}
		/// <summary>
		/// The arrow image used for parent items that nest a menu group.
		/// </summary>
		[Description("The arrow image used for parent items that nest a menu group."), Category("Appearance")]
		public string NestedArrowImage
		{
			get
			{
				return nestedArrowImageValue;
			}
			set
			{
				nestedArrowImageValue = value;
			}
		}
		/// <summary>
		/// The overlay setting for the root group.
		/// </summary>
		[Description("The overlay setting for the root group."), Category("Appearance")]
		public int RootGroupOverlay
		{
			get
			{
				return rootGroupOverlay;
			}
			set
			{
				rootGroupOverlay = value;
			}
		}
		///<summary>
		///  The overlay setting for all the nested menu groups.
		///</summary>
		[Description("The overlay setting for all the nested menu groups."), Category("Appearance")]
		public int NestedGroupOverlay
		{
			get
			{
				return nestedGroupOverlay;
			}
			set
			{
				nestedGroupOverlay = value;
			}
		}
		///<summary>
		///  Highlights the item clicked on the last postback.
		///</summary>
		[Description("Highlight ."), Category("Behavior")]
		public bool HighlightClickedItem
		{
			get
			{
				return highlight;
			}
			set
			{
				highlight = value;
			}
		}
		/// <summary>
		/// The arrow image used in the upward scroll pane.
		/// </summary>
		[Description("The arrow image used in the upward scroll pane."), Category("Scrolling")]
		public string ScrollUpImage
		{
			get
			{
				return scrollUpValue;
			}
			set
			{
				scrollUpValue = value;
			}
		}
		///<summary>
		///  The arrow image used in the downward scroll pane.
		///</summary>
		[Description("The arrow image used in the downward scroll pane."), Category("Scrolling")]
		public string ScrollDownImage
		{
			get
			{
				return scrollDownValue;
			}
			set
			{
				scrollDownValue = value;
			}
		}
		///<summary>
		///  The name of the session object to look for the current logged in user
		///</summary>
		[Description("The session variable used to retrieve registered users from."), Category("Security")]
		public string SessionName
		{
			get
			{
				return sessionNameValue;
			}
			set
			{
				sessionNameValue = value;
			}
		}
		///<summary>
		///  When set to true, indicates to the control to support user registration. Defaults to 
		///  false.
		///</summary>
		[Description("Enables user privilege support."), Category("Security")]
		public bool EnableAccessControlList
		{
			get
			{
				return acl;
			}
			set
			{
				acl = value;
			}
		}
		///<summary>
		///  When set to true, items that have an asocciated server-side event get postback when clicked
		///</summary>
		[Description("Will allow specific items to PostBack."), Category("Behavior")]
		public bool PostBack
		{
			get
			{
				return postbackValue;
			}
			set
			{
				postbackValue = value;
			}
		}

		///<summary>
		///  Horizontal offset used in layout.
		///</summary>
		[Description("Horizontal offsetting used for nested groups."), Category("Appearance")]
		public int OffsetX
		{
			get
			{
				return offsetX;
			}
			set
			{
				// Values from -9 to 9 are kept. Anything else resets to 0 rather than being
				// clamped, so 12 becomes 0, not 9.
				if( value > -10 && value < 10)
				{
					offsetX = value;
				}
				else
				{
					offsetX = 0;
				}
			}
		}
		///<summary>
		///  Vertical offset used in layout 
		///</summary>
		[Description("Vertical offsetting used for nested groups."), Category("Appearance")]
		public int OffsetY
		{
			get
			{
				return offsetY;
			}
			set
			{
				// Same range and reset as OffsetX.
				if( value > -10 && value < 10)
				{
					offsetY = value;
				}
				else
				{
					offsetY = 0;
				}
			}
		}
		///<summary>
		///  Horizontal [x, y] or vertical layout [y, x] for menu groups
		///</summary>
		[Description("Structural positioning used for the menu layout."), Category("Appearance")]
		public Orientation Orientation
		{
			get
			{
				return layoutOrientation;
			}
			set
			{
				layoutOrientation = value;
			}
		}
		///<summary>
		///  Houses the disabled css style property for disabled items
		///</summary>
		[Description("Default CSS class used for disabled menu items."), Category("Style")]
		public string DisabledItemCss
		{
			get
			{
				// Null reads as empty so the class names can be concatenated into style text
				// without null checks.
				if(disabledCSSValue == null) {
					return string.Empty;
				}
				else
				{
					return disabledCSSValue;
				}
			}
			set
			{
				disabledCSSValue = value;
			}
		}
		///<summary>
		///  Houses the menu group css style class.
		///</summary>
		[Description("Default CSS class used for all menu groups."), Category("Style")]
		public string MenuGroupCss
		{
			get
			{
				if(menuGroupValue == null) {
					return string.Empty;
				}
				else
				{
					return menuGroupValue;
				}
			}
			set
			{
				menuGroupValue = value;
			}
		}
		///<summary>
		///  Houses the static menu item css style class.
		///</summary>
		[Description("Default CSS class used for all menu items."), Category("Style")]
		public string MenuItemCss
		{
			get
			{
				if(menuItemValue == null) 
				{
					return string.Empty;
				}
				else
				{
					return menuItemValue;
				}
			}
			set
			{
				menuItemValue = value;
			}
		}
		///<summary>
		///  Houses the static menu item over css style class.
		///</summary>
		[Description("Default CSS class used for all moused over menu item."), Category("Style")]
		public string MenuItemOverCss
		{
			get
			{
				if(menuItemOverValue == null) 
				{
					return string.Empty;
				}
				else
				{
					return menuItemOverValue;
				}
			}
			set
			{
				menuItemOverValue = value;
			}
		}
		///<summary>
		///  Houses the highlighted item css style class.
		///</summary>
		[Description("Default CSS class used item highlighting."), Category("Style")]
		public string HighlightedItemCss
		{
			get
			{
				if(highlightedItemValue == null) 
				{
					return string.Empty;
				}
				else
				{
					return highlightedItemValue;
				}
			}
			set
			{
				highlightedItemValue = value;
			}
		}
		///<summary>
		///  Default height of the menu items
		///</summary>
		[Description("Default height in pixels for each menu item."), Category("Appearance")]
		public int MenuItemHeight
		{
			get
			{
				return heightValue;
			}
			set
			{
				// Accepts 1 to 499. Other values reset to 30 rather than being clamped, so 600
				// becomes 30.
				if( value < 500 && value > 0)
				{
					heightValue = value;
				}
				else
				{
					heightValue = 30;
				}
			}
		}
		///<summary>
		///  Default width of the menu items
		///</summary>
		[Description("Default width in pixels for groups and items."), Category("Appearance")]
		public int MenuItemWidth
		{
			get
			{
				return widthValue;
			}
			set
			{
				// Accepts 1 to 499, otherwise resets to 150.
				if( value < 500 && value > 0)
				{
					widthValue = value;
				}
				else
				{
					widthValue = 150;
				}
			}
		}
		///<summary>
		///  Menu element transparency/opacity 
		///</summary>
		[Description("The degree of menu transparency."), DefaultValue(typeof(int),"100"), Category("Appearance")]
		public int Opacity
		{
			get
			{
				return transparencyValue;
			}
			set
			{
				// Accepts 1 to 100. Zero or negative values reset to 100.
				if(value <= 100 && value > 0)
				{
					transparencyValue = value;
				}
				else
				{
					transparencyValue = 100;
				}
			}
		}
		///<summary>
		///  The relative location to this project, of XML file containing the menu structure.
		///</summary>
		[Description("The relative location to this project, of XML file containing the menu structure."), Category("Data")]
		public string XmlFile
		{
			get
			{
				if (this.xmlfileValue == null) {
					return string.Empty;
				} else {
					return this.xmlfileValue;
				}
			}
			set
			{
				this.xmlfileValue = value;
			}
		}
		///<summary>
		///  Connection string to the database containing the tree structure.
		///</summary>
		[Browsable(false)]
		public string DatabaseConnectionString
		{
			get
			{
				return this.connectionStringValue;
			}
			set
			{
				this.connectionStringValue = value;
			}
		}
		/// <summary>
		/// The height in pixels of the visible menu frame
		/// </summary>
		public int VisibleHeight
		{
			get
			{
				return visibleHeightValue;
			}
			set
			{
				// Accepts 21 to 999, otherwise resets to 120.
				if(value < 1000 && value > 20)
				{
					visibleHeightValue = value;
				}
				else
				{
					visibleHeightValue = 120;
				}
			}
		}
		///<summary>
		/// Relative URL to images used in menu.
		///</summary>
		[Description("Location of images to be used in menu items."), Category("Data")]
		public string ImagesURL
		{
			get
			{
				if (this.imageValue == null) 
				{
					return string.Empty;
				} 
				else 
				{
					return this.imageValue;
				}
			}
			set
			{
				this.imageValue = value;
			}
		}


		///<summary>
		///  File name where CSS menu structure can be found
		///</summary>
		[Description("Location of CSS file containing the menu styles."), Category("Data")]
		public string CssFile
		{
			get
			{
				return this.cssLoc;
			}
			set
			{
				this.cssLoc = value;
			}
		}
		///<summary>
		///  File name where IE javascript menu code can be found
		///</summary>
		[Description("OPTIONAL: Location of IE javascript file."), Category("Data")]
		public string IEJavaScriptFile
		{
			get
			{
				if( IEJS == null) {
					return string.Empty;
				} 
				else 
				{
					return IEJS;
				}
			}
			set
			{
				IEJS = value;
			}
		}
		///<summary>
		///  File name where NN javascript menu code can be found
		///</summary>
		[Description("OPTIONAL: Location of NN javascript file."), Category("Data")]
		public string NNJavaScriptFile
		{
			get
			{
				if( NNJS == null) {
					return string.Empty;
				} 
				else 
				{
					return NNJS;
				}
			}
			set
			{
				NNJS = value;
			}
		}
		///<summary>
		/// Defines the text alignment of the menu item's caption
		///</summary>
		[Description("Default justification of the menu item caption."),DefaultValue(typeof (TextAlign), "Left"), Category("Appearance")]
		public TextAlign TextAlignment
		{
			get
			{
				return textAlignValue;
			}
			set
			{
				textAlignValue = value;
			}
		}
		///<summary>
		///  Boolean indicator to determine whether groups are expanded
		///  when a user clicks on the parent item
		///</summary>
		[Description("Menu groups expand when clicked."), Category("Behavior")]
		public bool OpenOnClick
		{
			get
			{
				return openOnClickValue;
			}
			set
			{
				openOnClickValue = value;
			}
		}
		///<summary>
		///  The duration of time a menu group remains visible after a mouse out event
		///</summary>
		[Description("Milliseconds the group remains visible for, after mouse out."),DefaultValue(typeof(string), "50"), Category("Behavior")]
		public int EffectDuration
		{
			get
			{
				return effectDuration;
			}
			set
			{
				// Accepts 11 to 999, otherwise resets to 50. A value of 10 is rejected here,
				// though ExpandDelayTime accepts it.
				if(value < 1000 && value > 10)
				{
					effectDuration = value;
				}
				else
				{
					effectDuration = 50;
				}
			}
		}
		///<summary>
		///  The duration of time before a menu group is visible after a 
		///  mouse over event
		///</summary>
		[Description("Milliseconds to wait, prior to show the group."), Category("Behavior")]
		public int ExpandDelayTime
		{
			get
			{
				return expandDelayValue;
			}
			set
			{
				// Accepts 10 to 999, otherwise resets to 50.
				if(value < 1000 && value >= 10)
				{
					expandDelayValue = value;
				}
				else
				{
					expandDelayValue = 50;
				}
			}
		}
		///<summary>
		///  Boolean indicator indicating whether scrolling is enabled
		///</summary>
		[Description("Enables scrolling menu groups."), Category("Scrolling")]
		public bool Scrollable
		{
			get
			{
				return scrollable;
			}
			set
			{
				scrollable = value;
			}
		}
		///<summary>
		///  The transition effect that is used when a menu group is shown.
		///</summary>
		[Description("Visual rending effects for the menu."), Category("Behavior")]
		public Effects ExpandEffect
		{
			get
			{
				return expandEffect;
			}
			set
			{
				expandEffect = value;
			}
		}

		///<summary>
		/// Validator of the control's settings
		///</summary>
		internal MenuValidator Validator
		{
			get
			{
				return this.validator;
			}
		}
		///<summary>
		/// Space from the left of the menu to place the item caption
		///</summary>
		[Description("Default amount to indent the caption by in a menuItem."), Category("Appearance")]
		public int TextIndent
		{
			get
			{
				return indentValue;
			}
			set
			{
				// Accepts 0 to 100, otherwise resets to 10.
				if(value >= 0 && value <= 100)
				{
					indentValue = value;
				}
				else
				{
					indentValue = 10;
				}
			}
		}		
		/// <summary>
		/// CssClass is the css class that the control renders. This is defaulted to empty the
		/// ASPMenu behavior is controlled through it's style sheet.
		/// </summary>
		[Browsable(false)]
		public override string CssClass
		{
			get
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// Defines the position of the control in the tabbing order.
		/// </summary>
		[Browsable(false)]
		public override short TabIndex
		{
			get
			{
				return 999;
			}
		}
		/// <summary>
		/// Defines the access key used to access this web control
		/// </summary>
		[Browsable(false)]
		public override string AccessKey
		{
			get
			{
				return String.Empty;
			} 
		}
		/// <summary>
		/// Overriden to always be set to false.
		/// </summary>
		[Browsable(false)]
		public override bool EnableViewState
		{
			// View state is always off, so property values are not kept across postbacks. The xml
			// file name travels in the hidden field instead.
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Overriden to not be used by the control.
		/// </summary>
		[Browsable(false)]
		public override string ToolTip
		{
			get
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// Overriden to not be used by the control.
		/// </summary>
		[Browsable(false)]
		public override System.Web.UI.WebControls.FontInfo Font
		{
			get
			{
				return base.Font;
			}
		}
		/// <summary>
		/// Overriden to be empty. The ASPMenu styles are set in the Style Sheet.
		/// </summary>
		[Browsable(false)]
		public override System.Drawing.Color BackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		/// <summary>
		/// Overriden to be empty. The ASPMenu styles are set in the Style Sheet.
		/// </summary>
		[Browsable(false)]
		public override System.Drawing.Color ForeColor
		{
			get
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// Borders always read as none, since styling comes from the CSS classes.
		/// </summary>
		[Browsable(false)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return BorderStyle.None;
			}
		}
		/// <summary>
		/// Overriden to be empty. The ASPMenu styles are set in the Style Sheet.
		/// </summary>
		[Browsable(false)]
		public override Color BorderColor
		{
			get
			{
				return Color.Empty;
			}
		}
		/// <summary>
		/// Overriden to be empty. The ASPMenu styles are set in the Style Sheet.
		/// </summary>
		[Browsable(false)]
		public override Unit BorderWidth
		{
			get
			{
				return Unit.Empty;
			}
		}
		#region Render Methods
		/// <summary>
		/// Determines the displayconditions before rendering.
		/// </summary>
		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			// Add this control to the list of controls who need the Post data.
			// This should automatically call the IPostBackDataHandler.LoadPostData method.

			Page.RegisterRequiresPostBack(this);
			
			// Determine whether the browser is known
			readyToRender = DetermineBrowser();

			// Refresh runs before DisplayAdvertisment is read here and in RenderContents. While
			// the advertisement shows, no data is loaded and no script is registered.
			adv.Refresh();
			if(adv.DisplayAdvertisment() == false)
			{
				// Double-check validity of attribute source
				switch(source)
				{
					case Source.XML:
						this.validator.VerifyXmlFile();
						break;
					case Source.Database:
						// Backslashes are doubled before verification and loading, so "a\b"
						// becomes "a\\b".
						this.connectionStringValue = this.connectionStringValue.Replace(@"\", @"\\");
						this.validator.VerifyDatabaseConnectionString();
						break;			
				}
				// On failure the validator holds the message, which RenderContents writes in place
				// of the menu.
				if(validator.Success == false)
				{
					return ;
				}
			
				try
				{
					// Load the menu from the selected data source
					ProcessXMLorDB();
				} 
				catch(Exception ex)
				{
					switch(source)
					{
						case Source.XML:
							xmlParser.CloseReader();
							// Messages holding both "Line" and "Position" are shown as they are.
							// Both words must appear with that casing. Other messages are prefixed
							// with the attribute name the parser set through InvalidAttribute.
							if(XmlErrorLocated(ex.Message)==true)
							{
								validator.Message = ex.Message;
							}
							else
							{
								this.validator.Message = invalidAttribute + ": " + ex.Message;
							}
							break;
						case Source.Database:
							databaseLoader.CloseConnection();
							this.validator.Message = ex.Message;
							break;
					}
					return;
				}
			
				// Nothing to render without a menu structure
				if(rootGroup == null)
				{
					// With isRendering false, RenderContents writes nothing, not even a message.
					isRendering = false;
					return;
				}

				if(readyToRender == true)
				{
					// The script key is the type's full name, so several menus on one page
					// register the client script only once. The startup script is keyed per
					// instance.
					string key = typeof(ASPMenu).FullName;
				
					RegisterStyles();
			
					if(validator.VerifyJavaScriptFile(scriptLoader.BrowserType) == true)
					{
						Page.RegisterClientScriptBlock(key + "javascript",
							string.Format(
							"<script language=\"javascript\" src=\"{0}\" type=\"text/javascript\"></script>\r\n",
							GetBrowserScript(scriptLoader.BrowserType)));
					}
					else
					{
						// Render the built-in script for the browser
						Page.RegisterClientScriptBlock(key + "javascript" , string.Format(
							"<script language=\"javascript\">\r\n" + "{0}\r\n" + 
							"</script>\r\n" , scriptLoader.Javascript));
					}
				

				
					string path = this.Parent.GetType().ToString();
					string ssName = this.ID;

					//Verify whether control is loaded within a user control
					if (path.EndsWith("ascx"))
					{
						ssName = this.Parent.ID + "_" + this.ID;
					}

					// ssName is RootGroup.ID without its "_00" suffix, so setupSpan receives the
					// same prefix the group and item IDs start with.
					Page.RegisterStartupScript(ssName + "javascript"   , string.Format(
						"<script language=\"javascript\" type=\"text/javascript\"> setupSpan('{0}') </script>"  , ssName ) );

						
				
					// Assign item identifiers, visibility and highlighting
					SetupRootGroup();
				}
			}
		}
		/// <summary>
		/// Styles are registered under the control ID, so each menu instance gets its own block.
		/// The inline defaults use the current class names, so renamed classes still receive them.
		/// </summary>
		private void RegisterStyles()
		{
			// Without a css file, register the default styles inline
			if(validator.VerifyCssFile() == false)
			{
				StringBuilder tempStyle = new StringBuilder();
			
				string groupString = "." + MenuGroupCss + "{" + 
					"border-style: outset;" +
					"border-width: thin;" +
					"border-color: White;}";
			
				string itemString = "." + MenuItemCss + "{" + 
					"background-color: LightGrey;" +
					"\tcolor: Black;" +
					"cursor: hand;" +
					"font-family: Tahoma;" +
					"font-size : 12;}";
			
				string itemOverString = "." + MenuItemOverCss + "{" +
					"background-color: #A9A9A9;" +
					"color: Black;" +
					"cursor:hand ;" +
					"font-family: Tahoma;" +
					"font-size : 12;}";


			
				tempStyle.Append(groupString);
				tempStyle.Append(itemString);
				tempStyle.Append(itemOverString);

				Page.RegisterClientScriptBlock(ID + "style", string.Format("<style type='text/css'>{0} </style>",tempStyle));
	
			}
			else
			{
				Page.RegisterClientScriptBlock(ID + "style", string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\">" , this.cssLoc));
			}
		}
		private bool XmlErrorLocated(string message)
		{
			return((message.IndexOf("Line") != -1) && (message.IndexOf("Position") != -1) );
		}
		///<summary>
		/// Returns the configured script file for the browser.
		///</summary>
		private string GetBrowserScript(WebBrowser browser)
		{
			// Every browser other than IE, Opera included, gets the NN file.
			if(browser == WebBrowser.IE)
			{
				return IEJS;
			}
			else
			{
				return NNJS;
			}
		}
		///<summary>
		/// Writes the advertisement, the menu or the error message to the client.
		///</summary>
		protected override void RenderContents(HtmlTextWriter htw)
		{
			
			// The advertisement takes precedence over both the menu and any error message.
			if(adv.DisplayAdvertisment()==true)
			{
				htw.Write(adv.GetAdvertisment());
				return;
			}
			else if((isRendering == true) &&  (readyToRender== true))
			{
				// When readyToRender is false, as for an unsupported browser, nothing at all is
				// written.
				if(validator.Success == true)
				{
					// Hidden field carries the xml file name across postbacks
					htw.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID + ":" + "xmlfile");
					// This name and value pair is what LoadPostData reads back. Registering it for
					// event validation lets ValidateEvent accept it on the next postback.
					htw.AddAttribute(HtmlTextWriterAttribute.Value, XmlFile);
					htw.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
					Page.ClientScript.RegisterForEventValidation(this.UniqueID + ":" + "xmlfile", XmlFile);
					htw.RenderBeginTag(HtmlTextWriterTag.Input);
					htw.RenderEndTag();
					// Render the menu dynamically, at run-time
					RenderAllMenusWithstringbuilder(RootGroup);
					// htmlOutput now holds the divs appended by the call above.
					htw.Write(htmlOutput);
				}
				else
				{
					htw.Write(validator.Message);
				}
			}
		}

		#endregion Render Methods
	
	}
	///<summary>
	///  Design-time rendering for the menu control
	///</summary>
	internal class ASPMenuDesigner : ControlDesigner
	{

		public override string GetDesignTimeHtml()
		{
			string renderDesign = String.Empty;
			string height, width;
			ASPMenu menu = (ASPMenu)this.Component;
		
			// Provide a conversion to string type
			TypeConverter tc = TypeDescriptor.GetConverter(typeof(Unit));
		
			// The Unit converter gives strings such as "23px", which size the design-time
			// placeholder.
			height = tc.ConvertToString(menu.Height);
		
			width = tc.ConvertToString(menu.Width);
		
			// Render a placeholder message into the design surface.
			renderDesign = renderDesign = MessageRenderer.Instance.WriteMsg(
				"Please run to see menu output.", height, width);

			return renderDesign;
		}
		///<summary>
		/// Overriden method to allow resizing
		///</summary>
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}	
		///<summary>
		/// Overridden base method
		///</summary>
		protected override string GetEmptyDesignTimeHtml()
		{
			return base.GetEmptyDesignTimeHtml();
		}
		///<summary>
		/// Overridden base method
		///</summary>
		protected override string GetErrorDesignTimeHtml(System.Exception e)
		{
			return base.GetErrorDesignTimeHtml (e);
		}
	}
}
