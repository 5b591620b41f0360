using System;

namespace EvvaLix.ASPMenu
{
	/// <summary>
	/// Arguments for the onMenuClicked event of the ASPMenu control
	/// </summary>
	public class ASPMenuEventArgs: EventArgs
	{
		/// <summary>
		/// Fields are protected so derived argument classes can read them; callers see them only
		/// through the read-only properties below.
		/// </summary>
		protected string _itemID;
		protected string _caption;
		protected string _customid;
		
		/// <summary>The constructor for arguments to the onMenuClicked event</summary>
		/// <param name="itemID">The id of the menu item that was clicked</param>
		/// <param name="caption">The menu item caption value</param>
		/// <param name="customid">The custom menu item id</param>
		public ASPMenuEventArgs(string itemID, string caption, string customid)
		{
			// Values are stored as passed, with no null check, so each property may return null.
			_itemID = itemID;
			_caption = caption;
			_customid = customid;
		}

		/// <summary>The id of the clicked menu item> </summary>
		public string ClickedItemID
		{
			get { return _itemID;}
		}

		/// <summary>The caption value of the clicked menu item> </summary>
		public string ClickedItemCaption
		{
			get { return _caption;}
		}

		/// <summary>The custom id of the clicked menu item> </summary>
		public string CustomID
		{
			get {return _customid;}
		}
	}
}
