/*
 * Loads a whole menu from an OLE DB database through three queries, on the ASPMenu, MenuGroup and
 * MenuItem tables, run in that order by LoadDatabase. Each query first checks the exact column
 * count and every column name, then turns each row into a Hashtable that maps lowercase attribute
 * names to the row's non-empty values, and hands that Hashtable to AttributeApplier to set up the
 * control, a new MenuGroup or a new MenuItem. All three queries reuse one connection, command and
 * reader held in fields; each query opens the connection and closes it again when it finishes.
 * Groups and items are collected into keyed tables, and AssociateGroups then links them into a
 * tree, so it must run after both tables are filled.
 */
using System;
using System.Data;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Collections.Specialized;
using System.Data.OleDb;
using System.Resources;

namespace EvvaLix.ASPMenu
{
	/// <summary>
	/// The MenuDataLoader is a class that reads the menu tables from a database <br/>
	/// and inserts the database contents into the ASPMenu objects. <br/>
	/// The MenuDataLoader insures the column names are valid. <br/>
	/// </summary>
	internal class MenuDataLoader
	{



		//MS Access Version
		private enum MenuItemColumn
		{
			/// <summary>
			/// Each value is the position of a column in the MenuItem reader, because rows are read
			/// with GetValue by index. The 14 positions, 0 to 13, must match the table's column
			/// order and DB_MENU_ITEM_COL_COUNT. The name check only tests each name on its own,
			/// and it fixes the position of the menugroup column alone.
			/// </summary>
			menuItem = 0,
			caption = 1,
			enabled = 2,
			height = 3,
			href = 4,
			itemCss = 5,
			itemOverCss = 6,
			disabledItemCss = 7,
			statusBarTip = 8, 
			textAlignment = 9,
			width = 10,
			userList =11,
			target = 12,
			menuGroup = 13,
		}
		/// <summary>
		/// Column positions 0 to 28 of the single ASPMenu row, 29 in all, matching
		/// DB_ASP_MENU_COL_COUNT.
		/// </summary>
		private enum AspMenuColumn
		{
			AspMenu = 0,
			cssfile = 1,
			menugroupcss= 2,
			disableditemcss= 3, 
			menuitemcss = 4,
			menuitemheight = 5,
			menuitemovercss = 6,
			menuitemwidth = 7,
			textalignment= 8,
			effectduration = 9,
			expanddelaytime = 10,
			expandeffect= 11,
			imagesurl = 12,
			offsetx = 13,
			offsety = 14,
			opacity=15,
			openonclick =16,
			orientation =17,
			visibleheight=18,
			enableaccesscontrollist=19,
			nestedarrowimage =20,
			postback =21,
			scrollable=22,
			sessionname=23,
			scrollupimage=24,
			scrolldownimage=25,
			textindent=26,
			iejavascriptfile = 27,
			nnjavascriptfile = 28
		}

		/// <summary>
		/// Column positions of the MenuGroup table. The parent item reference sits at index 9,
		/// which is the last of the 10 columns.
		/// </summary>
		private enum MenuGroupColumn
		{
			menugroup = 0,
			effectduration = 1,
			expandeffect = 2,
			groupcss= 3, 
			opacity=4,
			width=5,
			visibleheight=6,
			userlist=7,
			textindent = 8,
			menuitem=9
		}



		/// <summary>
		/// The reader's FieldCount must equal these values exactly. A table with one column more or
		/// one column less throws before any row is read.
		/// </summary>
		private const int DB_ASP_MENU_COL_COUNT = 29; 
		private const int DB_MENU_GROUP_COL_COUNT = 10;
		private const int DB_MENU_ITEM_COL_COUNT = 14;

		/// <summary>
		/// The connection, command and reader fields are overwritten by each Get method in turn, so
		/// CloseConnection only reaches whichever reader was created last.
		/// </summary>
		private string connectionString; 
		private OleDbConnection conn; 
		private OleDbCommand comm;
		private OleDbDataReader dr;
		/// <summary>
		/// Maps each group's id string to its MenuGroup. It is recreated on every
		/// GetMenuGroupAttributes call, so its iteration order is unspecified.
		/// </summary>
		private Hashtable mGroupList;
		/// <summary>
		/// Maps each item's id string to its MenuItem and keeps reader order, so AssociateGroups
		/// adds items to their groups in the order the rows were read.
		/// </summary>
		private OrderedDictionary mItemList;
		private ASPMenu aspMenu;
		private MenuGroup mGroup;
		private MenuItem mItem;

		private AttributeValidator aChecker;

		private string lastASPMenu = String.Empty;
	
		/// <summary>
		/// mItemList is created once per loader, not once per load. A second GetMenuItemAttributes
		/// call on the same instance therefore finds the earlier ids and throws the primary-key
		/// exception.
		/// </summary>
		public MenuDataLoader(ASPMenu Control)
		{
			aspMenu = Control;
			mItemList = new OrderedDictionary();
			aChecker = new AttributeValidator();
		}

		/// <summary>
		/// LoadDatabase takes the connection string from ASPMenu control and <br/>
		/// reads the database values into ASPMenu (Control) Assign property if the Rows are valid.
		/// </summary>
		/// <param name="connectionString">The connection string from the ASPMenu control</param>
		public void LoadDatabase(string connectionString)
		{
			// The control row must be applied first, because the MenuGroup and MenuItem
			// constructors copy their defaults, such as widths, CSS names and effects, from the
			// control's properties at construction time. If any step throws, the connection can be
			// left open; CloseConnection exists to close it.
			this.connectionString = connectionString;
			// Create OleDbConnection, OleDbCommand and OleDbDataReader objects

			// Create new OleDbConnection object
			conn = new OleDbConnection(this.connectionString);
			// Call routine to get main (control) attributes 
			GetAspMenuAttributes();
			// Call routine to get menu group attributes  
			GetMenuGroupAttributes();
			// Call routine to get menu item attributes 
			GetMenuItemAttributes(); 
			// Associate Items and groups together
			AssociateGroups();
		}
   
		/// <summary>
		/// GetAspMenuAttributes reads the row
		/// from the ASPMenu relation and puts the values
		/// to the ASPMenu control.
		/// </summary>
		public void GetAspMenuAttributes()
		{
			// Keys are lowercase attribute names. A column that is null or empty is never added,
			// since DBNull's ToString is an empty string, so SetupASPMenu receives only the
			// attributes that have values.
			Hashtable aspMenueAtributes = new Hashtable();
			comm = new OleDbCommand("SELECT * FROM ASPMenu");
			comm.Connection = conn;
			//Open connection
			conn.Open();
			dr = comm.ExecuteReader();
			// Checking the count first ensures the name loop and every enum index below stay
			// within the reader's field range.
			if(dr.FieldCount != DB_ASP_MENU_COL_COUNT)
				throw new Exception("There can only be "+DB_ASP_MENU_COL_COUNT+" attributes in the control relation.");

			for(int column = 0; column < DB_ASP_MENU_COL_COUNT; column++)
			{
				// Names are lowercased before validation, so the table's column names may use any
				// letter case.
				string dbColumnName = dr.GetName(column).ToLower();
				if(!aChecker.IsValidDbControlAttribute(dbColumnName))
					throw new Exception("The column name: "+dbColumnName+", column number: "+column+" in ASPMenu table is not valid.");
			}

			// Only one row is allowed. After the first row, the "aspmenu" key is present and any
			// further row throws. If the first row's AspMenu value is empty, that key is never
			// added, so a second row gets past this check and fails instead when Hashtable.Add
			// meets its first repeated key.
			while(dr.Read()) //This will read only one row
			{
				if (!aspMenueAtributes.ContainsKey("aspmenu")) //PrimaryKey = AspMenu
				{
					if(dr.GetValue((int)AspMenuColumn.AspMenu).ToString() != String.Empty)
						aspMenueAtributes.Add("aspmenu",dr.GetValue((int)AspMenuColumn.AspMenu));
					if(dr.GetValue((int)AspMenuColumn.cssfile).ToString() != String.Empty)
						aspMenueAtributes.Add("cssfile",dr.GetValue((int)AspMenuColumn.cssfile));
					if(dr.GetValue((int)AspMenuColumn.menugroupcss).ToString() != String.Empty)
						aspMenueAtributes.Add("menugroupcss",dr.GetValue((int)AspMenuColumn.menugroupcss));
					if(dr.GetValue((int)AspMenuColumn.menuitemcss).ToString() != String.Empty)
						aspMenueAtributes.Add("menuitemcss",dr.GetValue((int)AspMenuColumn.menuitemcss));
					if(dr.GetValue((int)AspMenuColumn.disableditemcss).ToString() != String.Empty)
						aspMenueAtributes.Add("disableditemcss",dr.GetValue((int)AspMenuColumn.disableditemcss));
					// Unlike the other columns, this value is stored as its string form rather
					// than as the raw database object.
					if(dr.GetValue((int)AspMenuColumn.menuitemheight).ToString() != String.Empty)					
						aspMenueAtributes.Add("menuitemheight",dr.GetValue((int)AspMenuColumn.menuitemheight).ToString());
					if(dr.GetValue((int)AspMenuColumn.menuitemovercss).ToString() != String.Empty)
						aspMenueAtributes.Add("menuitemovercss",dr.GetValue((int)AspMenuColumn.menuitemovercss));
					if(dr.GetValue((int)AspMenuColumn.menuitemwidth).ToString() != String.Empty)
						aspMenueAtributes.Add("menuitemwidth",dr.GetValue((int)AspMenuColumn.menuitemwidth));					
					if(dr.GetValue((int)AspMenuColumn.textalignment).ToString() != String.Empty)
						aspMenueAtributes.Add("textalignment",dr.GetValue((int)AspMenuColumn.textalignment));
					if(dr.GetValue((int)AspMenuColumn.effectduration).ToString() != String.Empty)
						aspMenueAtributes.Add("effectduration",dr.GetValue((int)AspMenuColumn.effectduration));
					if(dr.GetValue((int)AspMenuColumn.expanddelaytime).ToString() != String.Empty)
						aspMenueAtributes.Add("expanddelaytime",dr.GetValue((int)AspMenuColumn.expanddelaytime));
					if(dr.GetValue((int)AspMenuColumn.expandeffect).ToString() != String.Empty)
						aspMenueAtributes.Add("expandeffect",dr.GetValue((int)AspMenuColumn.expandeffect));
					if(dr.GetValue((int)AspMenuColumn.imagesurl).ToString() != String.Empty)
						aspMenueAtributes.Add("imagesurl",dr.GetValue((int)AspMenuColumn.imagesurl));
					if(dr.GetValue((int)AspMenuColumn.offsetx).ToString() != String.Empty)
						aspMenueAtributes.Add("offsetx",dr.GetValue((int)AspMenuColumn.offsetx));
					if(dr.GetValue((int)AspMenuColumn.offsety).ToString() != String.Empty)
						aspMenueAtributes.Add("offsety",dr.GetValue((int)AspMenuColumn.offsety));
					if(dr.GetValue((int)AspMenuColumn.opacity).ToString() != String.Empty)
						aspMenueAtributes.Add("opacity",dr.GetValue((int)AspMenuColumn.opacity));
					if(dr.GetValue((int)AspMenuColumn.openonclick).ToString() != String.Empty)
						aspMenueAtributes.Add("openonclick",dr.GetValue((int)AspMenuColumn.openonclick));
					if(dr.GetValue((int)AspMenuColumn.orientation).ToString() != String.Empty)
						aspMenueAtributes.Add("orientation",dr.GetValue((int)AspMenuColumn.orientation));
					if(dr.GetValue((int)AspMenuColumn.visibleheight).ToString() != String.Empty)
						aspMenueAtributes.Add("visibleheight",dr.GetValue((int)AspMenuColumn.visibleheight));
					if(dr.GetValue((int)AspMenuColumn.enableaccesscontrollist).ToString() != String.Empty)
						aspMenueAtributes.Add("enableaccesscontrollist",dr.GetValue((int)AspMenuColumn.enableaccesscontrollist));
					if(dr.GetValue((int)AspMenuColumn.nestedarrowimage).ToString() != String.Empty)
						aspMenueAtributes.Add("nestedarrowimage",dr.GetValue((int)AspMenuColumn.nestedarrowimage));
					if(dr.GetValue((int)AspMenuColumn.postback).ToString() != String.Empty)
						aspMenueAtributes.Add("postback",dr.GetValue((int)AspMenuColumn.postback));
					if(dr.GetValue((int)AspMenuColumn.scrollable).ToString() != String.Empty)
						aspMenueAtributes.Add("scrollable",dr.GetValue((int)AspMenuColumn.scrollable));
					if(dr.GetValue((int)AspMenuColumn.sessionname).ToString() != String.Empty)
						aspMenueAtributes.Add("sessionname",dr.GetValue((int)AspMenuColumn.sessionname));
					if(dr.GetValue((int)AspMenuColumn.scrollupimage).ToString() != String.Empty)
						aspMenueAtributes.Add("scrollupimage",dr.GetValue((int)AspMenuColumn.scrollupimage));
					if(dr.GetValue((int)AspMenuColumn.scrolldownimage).ToString() != String.Empty)
						aspMenueAtributes.Add("scrolldownimage",dr.GetValue((int)AspMenuColumn.scrolldownimage));
					if(dr.GetValue((int)AspMenuColumn.textindent).ToString() != String.Empty)
						aspMenueAtributes.Add("textindent",dr.GetValue((int)AspMenuColumn.textindent));
					if(dr.GetValue((int)AspMenuColumn.iejavascriptfile).ToString() != String.Empty)
						aspMenueAtributes.Add("iejavascriptfile",dr.GetValue((int)AspMenuColumn.iejavascriptfile));
					if(dr.GetValue((int)AspMenuColumn.nnjavascriptfile).ToString() != String.Empty)
						aspMenueAtributes.Add("nnjavascriptfile",dr.GetValue((int)AspMenuColumn.nnjavascriptfile));
				}
				else
				{
					// A second control row reaches this branch.
					throw new Exception("There can only be one ASPMenu (Control) Element");
				}

				// SetupASPMenu runs once for each row read. An empty ASPMenu table never calls it,
				// and the control keeps the values it already had.
				AttributeApplier.Instance.SetupASPMenu(ref aspMenu,ref aspMenueAtributes);
			}

			//Close connection and data reader
			dr.Close();
			// The same connection object is opened again by the next query method.
			conn.Close();
		}


		/// <summary>
		/// GetMenuGroupAttributes reads the first 10 columns
		/// from the MenuGroup relation and puts the values
		/// to the appropriated MenuGroup object.
		/// </summary>
		public void GetMenuGroupAttributes()
		{
			// Every call starts from an empty group table, which is what marks the first row read
			// as the root group further down.
			mGroupList = new Hashtable();

			comm = new OleDbCommand("SELECT * FROM MenuGroup");
			comm.Connection = conn;
			//Open connection
			conn.Open();
			dr = comm.ExecuteReader();
			if(dr.FieldCount != DB_MENU_GROUP_COL_COUNT)
				throw new Exception("There can only be "+DB_MENU_GROUP_COL_COUNT+" attributes in the MenuGroup relation.");

			for(int column = 0; column < DB_MENU_GROUP_COL_COUNT; column++)
			{
				// Each column name is checked against the validator for group attributes.
				string dbColumnName = dr.GetName(column).ToLower();
				if(!aChecker.IsValidDbGroupAttribute(dbColumnName))
					throw new Exception("The column name: "+dbColumnName+", column number: "+column+" in MenuGroup table is not valid.");

				// A column named parentmenuitem is only accepted at index 9, the position read
				// through MenuGroupColumn.menuitem.
				if(dbColumnName.ToLower() == "parentmenuitem" && column != DB_MENU_GROUP_COL_COUNT-1)
					throw new Exception("ParentMenuItem column has to be the last column in MenuGroup relation.");
			}

			while(dr.Read()) //This will read the recordset row by row 
			{
				Hashtable aMenuGroupAtributes = new Hashtable();
								
				// Duplicate ids are detected by the string form of the MenuGroup column. A row
				// whose id is empty leaves "menugroup" out of the Hashtable, and storing that
				// group by its id then fails with a null reference.
				if (!mGroupList.ContainsKey(dr.GetValue((int)MenuGroupColumn.menugroup).ToString())) //PrimaryKey = menugroup
				{	
					if(dr.GetValue((int)MenuGroupColumn.menugroup).ToString() != String.Empty)
						aMenuGroupAtributes.Add("menugroup",dr.GetValue((int)MenuGroupColumn.menugroup));
					if(dr.GetValue((int)MenuGroupColumn.effectduration).ToString() != String.Empty)
						aMenuGroupAtributes.Add("effectduration",dr.GetValue((int)MenuGroupColumn.effectduration));
					if(dr.GetValue((int)MenuGroupColumn.expandeffect).ToString() != String.Empty)
						aMenuGroupAtributes.Add("expandeffect",dr.GetValue((int)MenuGroupColumn.expandeffect));
					if(dr.GetValue((int)MenuGroupColumn.groupcss).ToString() != String.Empty)
						aMenuGroupAtributes.Add("groupcss",dr.GetValue((int)MenuGroupColumn.groupcss));
					if(dr.GetValue((int)MenuGroupColumn.opacity).ToString() != String.Empty)
						aMenuGroupAtributes.Add("opacity",dr.GetValue((int)MenuGroupColumn.opacity));
					if(dr.GetValue((int)MenuGroupColumn.width).ToString() != String.Empty)
						aMenuGroupAtributes.Add("width",dr.GetValue((int)MenuGroupColumn.width));
					if(dr.GetValue((int)MenuGroupColumn.visibleheight).ToString() != String.Empty)
						aMenuGroupAtributes.Add("visibleheight",dr.GetValue((int)MenuGroupColumn.visibleheight));
					if(dr.GetValue((int)MenuGroupColumn.userlist).ToString() != String.Empty)
						aMenuGroupAtributes.Add("userlist",dr.GetValue((int)MenuGroupColumn.userlist));
					if(dr.GetValue((int)MenuGroupColumn.menuitem).ToString() != String.Empty)
						aMenuGroupAtributes.Add("menuitem",dr.GetValue((int)MenuGroupColumn.menuitem));
					if(dr.GetValue((int)MenuGroupColumn.textindent).ToString() != String.Empty)
						aMenuGroupAtributes.Add("textindent",dr.GetValue((int)MenuGroupColumn.textindent));
				}
				else
				{
					// This branch is reached when a MenuGroup id repeats an id that was already
					// read.
					throw new Exception("MenuGroup has to be a uniqe Value {Primary Key}");
				}
				// The query has no ORDER BY, so the first row the provider returns becomes
				// RootGroup and may leave its menu item reference empty. Every later row must name
				// a parent item. For example, with rows Main and then Sub referencing item X, Main
				// becomes the root and Sub must carry X.
				mGroup = new MenuGroup(aspMenu);
				//Check for valid MenuItem Reference
				if(mGroupList.Count != 0)
				{
					// This check only applies to non-root groups, which are the rows read while
					// mGroupList already holds at least one group.
					if(!aMenuGroupAtributes.ContainsKey("menuitem"))
						throw new Exception("MenuGroup has no associated MenuItem");
				}
				else // Only the first row is added to the mGroups or Rootgroup 
				{
					//Asuming that the first entered row in the database is the root
					//Therefore set the first row as the RootGroup
					aspMenu.RootGroup = mGroup;
				}

				
				//Call SetupMenuGroup method , SetupMenuGroup will 
				//assign values to the Menu Group object
				AttributeApplier.Instance.SetupMenuGroup(ref mGroup, ref aMenuGroupAtributes);

				//Keep all MenuGroup objects in mGroup List{referenced by code}

				mGroupList[aMenuGroupAtributes["menugroup"].ToString()] = mGroup;
				
			}

			//Close connection and data reader
			dr.Close();
			// The connection is closed here so that GetMenuItemAttributes can open it again.
			conn.Close();
		}

		/// <summary>
		/// GetMenuItemAttributes reads the from MenuItem relation and puts the values
		/// to the appropriated MenuItem object.
		/// </summary>
		public void GetMenuItemAttributes()
		{
			comm = new OleDbCommand("SELECT * FROM MenuItem");
			comm.Connection = conn;
			//Open connection
			conn.Open();
			dr = comm.ExecuteReader();
			// The item table must have exactly 14 columns.
			if(dr.FieldCount != DB_MENU_ITEM_COL_COUNT)
				throw new Exception("There can only be "+DB_MENU_ITEM_COL_COUNT+" attributes in the MenuGroup relation.");

			for(int column = 0; column < DB_MENU_ITEM_COL_COUNT; column++)
			{
				string dbColumnName = dr.GetName(column).ToLower();
				if(!aChecker.IsValidDbItemAttribute(dbColumnName))
					throw new Exception("The column name: "+dbColumnName+", column number: "+column+" in MenuItem table is not valid.");

				// The menugroup column must be the last one, index 13, because that is where
				// MenuItemColumn.menuGroup reads it.
				if(dbColumnName == "menugroup" && column != DB_MENU_ITEM_COL_COUNT-1)
					throw new Exception("MenuGroup column has to be the last column in MenuItem relation.");
			}

			while(dr.Read()) //This will read the recordset row by row 
			{
				// A fresh Hashtable is made for each row, so values never carry over from one item
				// to the next.
				Hashtable aMenuItemAtributes = new Hashtable();

				// Item ids must be unique across mItemList. An empty id leaves "menuitem" out of
				// the Hashtable, and storing the item by that key below then fails with a null
				// reference.
				if (!mItemList.Contains(dr.GetValue((int)MenuItemColumn.menuItem).ToString())) //PrimaryKey = MenuItem
				{
					if(dr.GetValue((int)MenuItemColumn.target).ToString() != String.Empty)
						aMenuItemAtributes.Add("target",dr.GetValue((int)MenuItemColumn.target));
					if(dr.GetValue((int)MenuItemColumn.menuItem).ToString() != String.Empty)
						aMenuItemAtributes.Add("menuitem",dr.GetValue((int)MenuItemColumn.menuItem));
					if(dr.GetValue((int)MenuItemColumn.caption).ToString() != String.Empty)
						aMenuItemAtributes.Add("caption",dr.GetValue((int)MenuItemColumn.caption));
					if(dr.GetValue((int)MenuItemColumn.enabled).ToString() != String.Empty)
						aMenuItemAtributes.Add("enabled",dr.GetValue((int)MenuItemColumn.enabled));
					if(dr.GetValue((int)MenuItemColumn.height).ToString() != String.Empty)
						aMenuItemAtributes.Add("height",dr.GetValue((int)MenuItemColumn.height));
					if(dr.GetValue((int)MenuItemColumn.href).ToString() != String.Empty)
						aMenuItemAtributes.Add("href",dr.GetValue((int)MenuItemColumn.href));
					if(dr.GetValue((int)MenuItemColumn.itemCss).ToString() != String.Empty)
						aMenuItemAtributes.Add("itemcss",dr.GetValue((int)MenuItemColumn.itemCss));					
					if(dr.GetValue((int)MenuItemColumn.itemOverCss).ToString() != String.Empty)
						aMenuItemAtributes.Add("itemovercss",dr.GetValue((int)MenuItemColumn.itemOverCss));
					if(dr.GetValue((int)MenuItemColumn.disabledItemCss).ToString() != String.Empty)
						aMenuItemAtributes.Add("disableditemcss",dr.GetValue((int)MenuItemColumn.disabledItemCss));
					if(dr.GetValue((int)MenuItemColumn.statusBarTip).ToString() != String.Empty)
						aMenuItemAtributes.Add("statusbartip",dr.GetValue((int)MenuItemColumn.statusBarTip));
					if(dr.GetValue((int)MenuItemColumn.textAlignment).ToString() != String.Empty)
						aMenuItemAtributes.Add("textalignment",dr.GetValue((int)MenuItemColumn.textAlignment));
					if(dr.GetValue((int)MenuItemColumn.width).ToString() != String.Empty)
						aMenuItemAtributes.Add("width",dr.GetValue((int)MenuItemColumn.width));
					if(dr.GetValue((int)MenuItemColumn.userList).ToString() != String.Empty)
						aMenuItemAtributes.Add("userlist",dr.GetValue((int)MenuItemColumn.userList));					
					if(dr.GetValue((int)MenuItemColumn.menuGroup).ToString() != String.Empty)
						aMenuItemAtributes.Add("menugroup",dr.GetValue((int)MenuItemColumn.menuGroup));
				}
				else
				{
					throw new Exception("MenuItem has to be a unique Value {Primary Key}");
				}
				//Check if MenuItem has no corrisponding MenuGroup
				//This is CRITICAL ERROR. Exit Methods 
				if(!aMenuItemAtributes.ContainsKey("menugroup"))
				{
					// Every item must name a group. AssociateGroups also needs that group to exist
					// in mGroupList.
					throw new Exception("MenuItem must be associated with a MenuGroup");
				}
					

				//Call SetupMenuItem method, SetupMenuItem will 
				//assign values to the MenuItem object.
				mItem = new MenuItem(aspMenu);
				// The item is created only after the control has been set up, so any column left
				// out of the Hashtable keeps the control-level default copied in by the
				// constructor.
				AttributeApplier.Instance.SetupMenuItem(ref mItem, ref aMenuItemAtributes);

				//Keep all MenuItem objects in mItem List{referenced by code}
				mItemList[aMenuItemAtributes["menuitem"].ToString()] = mItem;		
			}
				

			//Close connection and data reader
			dr.Close();
			// This is the last query of the load, and it leaves the connection closed.
			conn.Close();
		}



		/// <summary>
		/// CloseConnection closes any open connections.
		/// </summary>
		public void CloseConnection()
		{
			//Close connection and data reader
			if(conn != null)
			{
				// The reader is only closed when a connection exists. Closing an already closed
				// reader or connection again is allowed by ADO.NET.
				if(dr != null)
					dr.Close();
				conn.Close();
			}
		}



		/// <summary>
		/// AssociateGroups is a method that associates groups <br/>
		/// and items together using Menu Item property
		/// </summary>
		private void AssociateGroups()
		{
			// The first pass links each non-root group to the item named by its ParentItemKey. A
			// key that matches no item makes the OrderedDictionary indexer return null, which
			// throws below.
			foreach (string key in mGroupList.Keys)
			{
				MenuGroup aGroup = (MenuGroup)mGroupList[key];
				// The root is recognised by reference equality with the group that
				// GetMenuGroupAttributes assigned to RootGroup.
				bool isRoot = (aspMenu.RootGroup == aGroup);
				if(!isRoot)
				{
					string itemRef = aGroup.ParentItemKey;

					MenuItem parent = (MenuItem)	this.mItemList[itemRef];
					if(parent == null)
					{
						throw new Exception("No valid parent item association.");
					}
					else
					{
						aGroup.ParentItem = parent;
						// If two groups name the same parent item, both point to that item, but
						// its ChildGroup ends up as whichever group the Hashtable enumerates last.
						parent.ChildGroup = aGroup;
					}
				}
			}
			// The second pass adds every item to its group in mItemList order, which is reader
			// order. For example, if rows X1 and then X2 both name group G, then G.Items becomes
			// [X1, X2]. A group key with no matching group makes the Hashtable indexer return
			// null, and that throws.
			foreach (string key in mItemList.Keys)
			{
				MenuItem	aItem = (MenuItem)mItemList[key];
				MenuGroup aGroup =  (MenuGroup) mGroupList[aItem.ParentGroupKey];
				
				if(aGroup == null)
				{
					throw new Exception("Item is not associated with any group.");
				}
				aGroup.Items.Add(aItem);
			}
		}	

	}
}
