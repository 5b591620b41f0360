using System;
using System.IO;
using System.Web;
using System.Web.UI;

namespace EvvaLix.ASPMenu
{
	internal class MenuRenderer
	{		
		public MenuRenderer()
		{
		}

		/// <summary>
		/// Sets up the div section in menu, e.g. <div><table>...</table></div>
		/// </summary>
		/// <param name="itemsHtml">The items html.</param>
		/// <param name="control">The menu control.</param>
		/// <param name="menuGroup">group currently being rendered.</param>
		/// <returns></returns>
		public virtual string SetupDiv(System.Text.StringBuilder itemsHtml, ASPMenu control, MenuGroup menuGroup)
		{
			// Returns null here; it is virtual so a derived renderer can supply the markup.
			return null;
		}

		public string SetupItem(MenuItem currentItem, ASPMenu control, bool hasImage, bool hasSubGroup, MenuGroup currentGroup)
		{
			StringWriter itemHtml = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(itemHtml);		

			bool hasChildGroup = currentItem.HasChildGroup();
			bool isRootItem = control.RootGroup.Items.Contains(currentItem);
			// Root-level items sit side by side in one row: root items when horizontal, every item
			// when Allhorizontal.
			bool isRootLevel = (control.Orientation == Orientation.Horizontal && isRootItem) || control.Orientation == Orientation.Allhorizontal;
		
			// Only items that stack vertically get their own row, and the closing tag below must
			// mirror this test.
			if (!isRootLevel)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}			
			writer.RenderBeginTag(HtmlTextWriterTag.Td);			
			// The td has already been begun. HtmlTextWriter gives pending attributes to the next
			// tag begun, so the id, class, width, spacing, style and event handlers added from
			// here all land on the table opened below.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, currentItem.ID);

			// Precedence: the highlight class wins over the enabled class, and the disabled class
			// is used only when neither applies.
			if (control.HighlightClickedItem && currentItem.Highlight)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, control.HighlightedItemCss);						
			}
			else if (currentItem.Enabled)
			{						
				writer.AddAttribute(HtmlTextWriterAttribute.Class, currentItem.ItemCss);																
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, currentItem.DisabledItemCss);								
			}						

			if (isRootLevel)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Width, currentItem.Width.ToString() );												
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");									
			}
						
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0px");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0px");					
			// Height 20 gives "height: 20px; text-indent: 0px".
			writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("height: {0}px; text-indent: 0px", currentItem.Height.ToString()));
		

			// Disabled items get no handlers, so they neither react to hover nor open, link or
			// post back.
			if (currentItem.Enabled)
			{
				MenuItemClientScript(ref writer, isRootItem, currentItem, control);
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			
			MenuImageDesign(ref writer, hasImage, currentGroup, currentItem, control);
			MenuTextDesign(ref writer, currentItem);			
			MenuSubGroupDesign(ref writer, hasSubGroup, hasChildGroup, isRootLevel, control);

			// These close the tr, table and td, in that order.
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();			

			if (!isRootLevel)
			{
				writer.RenderEndTag();			
			}
			return itemHtml.ToString();		
		}

		#region Client-Side Scripting
		/// <summary>
		/// Item attributes 'onmouseover', 'onmousedown', 'onclick' and 'onmouseout' are created here
		/// </summary>
		/// <param name="writer">Writer used to add the attributes</param>
		/// <param name="isRootItem">Is item a root group item</param>
		/// <param name="menuItem">Item that attribute will be applied to</param>
		/// <param name="control">The menu control</param>
		private void MenuItemClientScript(ref HtmlTextWriter writer, bool isRootItem, MenuItem menuItem, ASPMenu control)
		{			
			// A highlighted item keeps HighlightedItemCss on hover and on mouse out, so the
			// highlight persists.
			bool isHighlighted = (control.HighlightClickedItem && menuItem.Highlight);
			string itemOverCss = (isHighlighted) ? control.HighlightedItemCss : menuItem.ItemOverCss;
			// The tip is encoded because it sits inside a single-quoted script string.
			string statusBarTip = HttpUtility.JavaScriptStringEncode(menuItem.StatusBarTip);

			if (isRootItem)
			{
				// Booleans go out as 0 or 1, and Orientation as its underlying number.
				string itemMouseOverScript = @"displayRootMouseOver('{0}', {1}, {2}, {3}, '{4}', '{5}', {6}, {7})";						
				object[] args = {
									menuItem.ID, 
									Convert.ToInt32(control.OpenOnClick), 
									Convert.ToInt32(control.Orientation), 
									control.ExpandDelayTime,  
									itemOverCss, 
									statusBarTip,
									control.OffsetX,
									control.OffsetY
				};	
				itemMouseOverScript = string.Format(itemMouseOverScript, args);					
				writer.AddAttribute("onmouseover", itemMouseOverScript);
			}
			else
			{
				itemOverCss = (isHighlighted) ? control.HighlightedItemCss : menuItem.ItemOverCss;
				string itemMouseOverScript = @"displayMouseOver('{0}', {1}, {2}, '{3}', '{4}', {5}, {6})";
				object[] args = {
									menuItem.ID, 
									Convert.ToInt32(control.Orientation), 
									control.ExpandDelayTime,  
									itemOverCss, 
									statusBarTip,
									control.OffsetX,
									control.OffsetY
								};
				itemMouseOverScript = string.Format(itemMouseOverScript, args);						
				writer.AddAttribute("onmouseover", itemMouseOverScript);
			}

			// Only one of these handlers is added. A root item that opens on click gets no
			// onclick, even when it has an Href.
			if (isRootItem && control.OpenOnClick)
			{
				writer.AddAttribute("onmousedown", string.Format(@"openMenu( '{0}', {1}, {2}, '{3}', '{4}', {5}, {6})",
					menuItem.ID, 
					Convert.ToInt32(control.Orientation), 
					control.ExpandDelayTime, 
					menuItem.ItemOverCss, 
					statusBarTip,
					control.OffsetX,
					control.OffsetY
					)
					);
			}
			else if (control.PostBack && menuItem.Href.ToUpper() == "POSTBACK")
			{
				// The postback argument is "ID;Caption;CustomID"; an item with ID a1, caption Cart
				// and no CustomID sends "a1;Cart;".
				writer.AddAttribute("onclick", 
					control.Page.GetPostBackClientHyperlink(control, string.Format("{0};{1};{2}", menuItem.ID, menuItem.Caption, menuItem.CustomID))
					);
			}
			else if (menuItem.Href != string.Empty && menuItem.Href != null)
			{
				writer.AddAttribute("onclick", @"openLink( '" + HttpUtility.JavaScriptStringEncode(menuItem.Href) +"', '" + menuItem.Target.ToString() + "')");
			}
			
			// Mouse out restores the normal class, or keeps the highlighted one.
			itemOverCss = (isHighlighted) ? control.HighlightedItemCss : menuItem.ItemCss;
			string itemMouseOutScript = String.Format("displayMouseOut('{0}', '{1}')", menuItem.ID, itemOverCss);			
			writer.AddAttribute("onmouseout", itemMouseOutScript);
		}
		#endregion

		#region Design
		/// <summary>
		/// The <td> attribute code for the menu images are created here
		/// </summary>
		/// <param name="writer">Writer used to add attributes to the <td> tag</param>
		/// <param name="hasImage">Does the group have images to be displayed</param>
		/// <param name="currentGroup">current group</param>
		/// <param name="currentItem">current item</param>
		/// <param name="control">The menu control</param>
		private void MenuImageDesign(ref HtmlTextWriter writer, bool hasImage, MenuGroup currentGroup, MenuItem currentItem, ASPMenu control)
		{
			// The icon column is at least 17px wide when the group shows images, otherwise
			// TextIndent wide. TextIndent 10 with images gives 17px; 25 gives 25.
			if (hasImage && currentGroup.TextIndent < 17)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Width, "17px");
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Width, currentGroup.TextIndent.ToString());
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "padding: 0");						
			writer.RenderBeginTag(HtmlTextWriterTag.Td);									
	
			if (currentItem.Image != string.Empty)
			{				
				// The image name is appended directly to ImagesURL, so that value needs its
				// trailing separator, as in "images/" + "home.gif".
				writer.AddAttribute(HtmlTextWriterAttribute.Src, control.ImagesURL + currentItem.Image);
				writer.AddAttribute(HtmlTextWriterAttribute.Width, "15px");						
				writer.RenderBeginTag(HtmlTextWriterTag.Img);								
				writer.RenderEndTag();			
			}
	
			writer.RenderEndTag();			
		}

		/// <summary>
		/// The <td> attribute code for menu text display are created here
		/// </summary>
		/// <param name="writer">Writer used to add attributes to the <td> tag</param>
		/// <param name="menuItem">Item whose caption is displayed</param>
		private void MenuTextDesign(ref HtmlTextWriter writer, MenuItem menuItem)
		{
			// The TextAlign member name, lowercased, becomes the align value.
			writer.AddAttribute(HtmlTextWriterAttribute.Align, menuItem.TextAlignment.ToString().ToLower());					
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);							
			// The caption is HTML-encoded here.
			writer.WriteEncodedText(menuItem.Caption);									 
			writer.RenderEndTag();			
		}

		/// <summary>
		/// The <td> attribute code for a sub groups nest indication are created here
		/// Current implementation places an image icon to indicate existence of sub
		/// group.
		/// </summary>
		/// <param name="writer">Writer used to add attributes to the <td> tag</param>
		/// <param name="hasSubGroup">Does the group contain sub groups</param>
		/// <param name="hasChildGroup">Does the item have a child group</param>
		/// <param name="isRootLevel">Is the item rendered at root level</param>
		/// <param name="control">The menu control</param>
		private void MenuSubGroupDesign(ref HtmlTextWriter writer, bool hasSubGroup, bool hasChildGroup, bool isRootLevel, ASPMenu control)
		{
			// Every item of a group with subgroups gets this 17px cell, even without an arrow, so
			// the columns line up down the group.
			if (hasSubGroup && !isRootLevel)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
				writer.AddAttribute(HtmlTextWriterAttribute.Width, "17px");						
				writer.AddAttribute(HtmlTextWriterAttribute.Style, "padding: 0");												
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
								
				if (hasChildGroup)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Src, control.ImagesURL + control.NestedArrowImage);
					writer.AddAttribute(HtmlTextWriterAttribute.Width, "15");						
					writer.RenderBeginTag(HtmlTextWriterTag.Img);								
					writer.RenderEndTag();	
				}
	
				writer.RenderEndTag();
			}		
		}
		#endregion
	}
}
