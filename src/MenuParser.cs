/*
 * Builds an ASPMenu control's tree of groups and items from an XML file read forward with
 * XmlTextReader. LoadFile opens the reader and validator, then Traverse and LoadAttributes call
 * each other, one nested call per node, until the input ends and the reader is closed. Each
 * element is validated, its attributes gathered into a Hashtable and passed to AttributeApplier. A
 * stack of open element names, the list of open groups and the last created group and item decide
 * where each node attaches, and end tags pop them back.
 */
using System;
using System.Xml;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvvaLix.ASPMenu
{
	internal class MenuParser
	{
		private MenuItem _menuItem = null;
		private MenuGroup _menuGroup = null;
		/// <summary>
		/// Groups whose end tag has not been read; its last entry becomes current again when an
		/// inner group closes.
		/// </summary>
		private ArrayList _arrGroup = null;
		private ASPMenu _ctlAspMenu = null;
		private XmlTextReader _reader = null;
		private AttributeValidator _validator = null;
		private string _invalidName = null;
		/// <summary>
		/// Names of elements loaded whose end tag is still unread.
		/// </summary>
		private Stack _menuStack = null;
		/// <summary>
		/// Name of the element loaded just before the current one; the structure checks in
		/// LoadAttributes compare against it.
		/// </summary>
		private string _sParent = null;

		public MenuParser(ASPMenu control)
		{
			_ctlAspMenu = control;
			_arrGroup = new ArrayList();
			_menuStack = new Stack();
		}

		public void LoadFile( string sFile)
		{
			_reader = new XmlTextReader(sFile);
			// External resources referenced by the file, such as DTDs, are not resolved.
			_reader.XmlResolver = null;
			_validator = new AttributeValidator(); 			
			Read();
			Traverse();
		}
		
		public void Traverse()
		{
			// SKIP COMMENTS AND THE XML DECLARATION
			if(_reader.NodeType == XmlNodeType.Comment || _reader.NodeType == XmlNodeType.XmlDeclaration)
			{
				Read();
				Traverse();
			}

			// SKIP WHITESPACE
			if(_reader.NodeType == XmlNodeType.Whitespace)
			{
				Read();
				Traverse();
			}
			
			// PRE START
			if(_reader.NodeType == XmlNodeType.Element)
			{
				if(_validator.IsValidXmlElement(_reader))
				{
					LoadAttributes();
				}
				else
				{
					throw( new Exception("XML ASPMenu Element Error: Line " + _reader.LineNumber.ToString() + ", Position " + _reader.LinePosition.ToString() + ", Attribute Name: " + _reader.Name));
				}
			}
			else
			{
				if(_reader.NodeType == XmlNodeType.Whitespace)
				{
					Read();
				}
				if(_reader.NodeType == XmlNodeType.EndElement)
				{
					if(_menuStack.Count > 0)
					{
						_menuStack.Pop();
					}

					// Closing a MenuGroup drops it from the open list and makes the previous open
					// group current; if none remains, the closed group stays current.
					if(_reader.Name == "MenuGroup")
					{
						_arrGroup.Remove(_menuGroup);
						if(_arrGroup.Count > 0)
						{
							_menuGroup = (MenuGroup)_arrGroup[_arrGroup.Count - 1];
						}
					}
					Read();
					Traverse();
				}
			}
			
			// RECURSION				
			if(!(_reader.EOF))
			{
				if(_reader.NodeType == XmlNodeType.Element)
				{
					if(_validator.IsValidXmlElement(_reader))
					{
						LoadAttributes();
					}
					else
					{
						throw( new Exception("XML ASPMenu Element Error: Line " + _reader.LineNumber.ToString() + ", Position " + _reader.LinePosition.ToString() + ", Attribute Name: " + _reader.Name));
					}
				}
				else
				{
					// Any node other than a start tag at this point ends the walk and closes the
					// reader.
					_reader.Close();
					
				}
			}
			else
			{
				_reader.Close();
			}
		}

		private void Read()
		{
			_reader.Read();
		}

		private Hashtable GetAttributes()
		{
			Hashtable htAttributes = new Hashtable();
			// Keys are lower-cased names, and the loop stops when no attribute follows or a name
			// repeats; e.g. Text="a" then text="b" keeps only "a".
			while(!(htAttributes.Contains(_reader.Name.ToLower())))
			{
				htAttributes.Add(_reader.Name.ToLower(), _reader.Value);
				if(!_reader.MoveToNextAttribute())
				{
					break;
				}
			}
			return htAttributes;
		}

		/// <summary>
		/// Close the XmlTextReader object.
		/// </summary>
		public void CloseReader()
		{
			_reader.Close();
		}

		/// <summary>
		/// This function will construct the ASPMenu object from an existing XML file.
		/// </summary>
		private void LoadAttributes()
		{
			
			// Pushed before the switch, so an unrecognised element that reaches default stays on
			// the stack until an end tag pops it.
			_menuStack.Push(_reader.Name);
			
			// Runs once: each case throws, returns or breaks out after the switch.
			while(true)
			{
				switch(_reader.Name)
				{
					case "ASPMenu":
						_sParent = _menuStack.Peek().ToString();
						if(!_validator.IsValidXmlControlAttribute(_reader))
						{
							throw( new Exception("XML ASPMenu Element Error: Line " + _reader.LineNumber.ToString() + ", Position " + _reader.LinePosition.ToString() + ", Attribute Name: " + _reader.Name));
						}
						
						Hashtable htAttributes = GetAttributes();
						AttributeApplier.Instance.SetupASPMenu(ref _ctlAspMenu, ref htAttributes);

						//Load the next attributes
						Read();
						Traverse();
						break;
					case "MenuGroup" :
						// A group as the first element, or loaded straight after another group, is
						// rejected.
						if(_sParent != "ASPMenu" && _menuStack.Count == 1)
						{
							_invalidName = "MenuGroup";
							throw(new Exception("Invalid root element."));
						}
						if(_sParent == "MenuGroup")
						{
							_invalidName = "MenuGroup";
							throw(new Exception("MenuGroup Can not be contained in a MenuGroup"));
						}

						_sParent = _menuStack.Peek().ToString();
						_menuGroup = new MenuGroup(_ctlAspMenu);
						// The first group becomes the root; its ParentItem is the last created
						// item, null before any item exists.
						if(_arrGroup.Count==0)
						{
							_ctlAspMenu.RootGroup = _menuGroup;
							_menuGroup.ParentItem = _menuItem;
						}
						_arrGroup.Add(_menuGroup);

						if(!_validator.IsValidXmlGroupAttribute(_reader))
						{
							throw( new Exception("XML MenuGroup Attribute Error: Line " + _reader.LineNumber.ToString() + ", Position " + _reader.LinePosition.ToString() + ", Attribute Name: " + _reader.Name));
						}

						htAttributes = GetAttributes();
						AttributeApplier.Instance.SetupMenuGroup(ref _menuGroup, ref htAttributes);
						
						// Later groups hang under the newest item; ASPMenu, MenuGroup, MenuItem A,
						// MenuGroup makes the inner group A's ChildGroup.
						if(_ctlAspMenu.RootGroup != _menuGroup)
						{
							_menuItem.ChildGroup = _menuGroup;
							_menuGroup.ParentItem = _menuItem;
						}
						
						//Load the next attributes
						Read();
						Traverse();
						break;
					case "MenuItem":
						if(_sParent != "ASPMenu" && _menuStack.Count == 1)
						{
							_invalidName = "MenuItem";
							throw(new Exception("Invalid root element."));
						}
						if(_sParent == "ASPMenu")
						{
							_invalidName = "MenuItem";
							throw(new Exception("Invalid structure: ASPMenu can not contain MenuItem"));
						}

						_sParent = _menuStack.Peek().ToString();
						_menuItem = new MenuItem(_ctlAspMenu);

						// Items join the current group, which end tags restore to the enclosing
						// open group.
						_menuGroup.Items.Add(_menuItem);
						_menuItem.ParentGroup = _menuGroup;

						if(!_validator.IsValidXmlItemAttribute(_reader))
						{
							throw( new Exception("XML MenuItem Attribute Error: Line " + _reader.LineNumber.ToString() + ", Position " + _reader.LinePosition.ToString() + ", Attribute Name: " + _reader.Name));
						}

						htAttributes = GetAttributes();
						AttributeApplier.Instance.SetupMenuItem(ref _menuItem, ref htAttributes);
						
						//Load the next attributes
						Read();
						Traverse();
						break;
					default :
						return;
				}
				break;
			}
		}

		/// <summary>
		/// Set only when a MenuGroup or MenuItem structure check throws; otherwise null.
		/// </summary>
		public string InvalidAttribute
		{
			get{ return _invalidName; }
		}
	}
}
