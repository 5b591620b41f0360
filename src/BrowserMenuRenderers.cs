/*
 * Two renderers wrap a menu group's item rows, built beforehand in itemsHtml, in a hidden div
 * holding a table, and return the markup as a string. ScrollingMenuRenderer adds opacity, optional
 * transition filters and, for tall nested groups, up and down scroll-button divs placed around the
 * group div. SimpleMenuRenderer emits only fixed z-index, width and position styles. Both pick the
 * group's full width when items sit in one row and the item width otherwise, and both wire the
 * same hide-timer mouse handlers.
 */
using System.Globalization;
using System.IO;
using System.Web.UI;

namespace EvvaLix.ASPMenu
{
	internal class ScrollingMenuRenderer : MenuRenderer
	{		
		public ScrollingMenuRenderer() {}

		/// <summary>
		/// Returns the scroll buttons, the group div and its table as one string, in that order.
		/// The caller must supply item rows that match the layout: a single row of cells when
		/// isRootLevel is true, whole rows otherwise.
		/// </summary>
		public override string SetupDiv(System.Text.StringBuilder itemsHtml, ASPMenu control, MenuGroup currentGroup)
		{
			StringWriter html = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(html);		

			// Are we dealing with root group	
			bool isRootGroup = control.RootGroup == currentGroup;

			// Do we need to stack items?
			bool isRootLevel = (control.Orientation == Orientation.Horizontal && isRootGroup) || control.Orientation == Orientation.Allhorizontal;

			// Group height with scroll buttons.
			int groupHeight = currentGroup.GroupHeight;															
			// For a single-row layout the group's total width is used, for example GroupWidth 450
			// instead of an item Width of 150.
			int width = 0;
			// Display scroll buttons?
			bool displayScrollButtons = control.Scrollable && !isRootGroup && groupHeight > currentGroup.ScrollHeight && control.Orientation != Orientation.Allhorizontal;			

			if (isRootLevel)
			{
				width = currentGroup.GroupWidth;							
			}
			else
			{
				width = currentGroup.Width;							
			}

			// The style is built from the same inputs as displayScrollButtons, so a clipped group
			// and its scroll buttons always appear together.
			string theStyle = MenuGroupWrapperDesign(control, currentGroup, groupHeight, width, isRootGroup);
				
			//if groups scrolling is enabled draw up menu button
			if (displayScrollButtons)
			{									
				writer.Write(RenderScrollButtons(currentGroup, "Up", control));
			}			

			writer.AddAttribute(HtmlTextWriterAttribute.Id, currentGroup.ID);
			writer.AddAttribute(HtmlTextWriterAttribute.Style, theStyle);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, currentGroup.GroupCss);
			writer.AddAttribute("onmouseover", "cancelHideAllMenus()");
			// The hide delay is three times the expand delay, for example ExpandDelayTime 200
			// gives setHideMenuTimeout(600).
			writer.AddAttribute("onmouseout", string.Format("setHideMenuTimeout({0})", control.ExpandDelayTime * 3));
			writer.RenderBeginTag(HtmlTextWriterTag.Div);			

			writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString());			
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");						
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");												
			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			// Only single-row layouts need this shared row, because the items are then bare cells;
			// vertical groups get whole rows from itemsHtml.
			if (isRootLevel)
			{ 			
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}
			
			writer.Write("{0}", itemsHtml);			
				
			if (isRootLevel)
			{
				writer.RenderEndTag();			
			}
	
			// RenderEndTag closes tags in stack order, so these two calls close the table and then
			// the div, after the optional row.
			writer.RenderEndTag();
			writer.RenderEndTag();			

			//if groups scrolling is enabled draw down menu button
			if (displayScrollButtons)
			{									
				writer.Write(RenderScrollButtons(currentGroup, "Down", control));	
			}

			return html.ToString();		
		}

		/// <summary>
		/// Builds a hidden, absolutely positioned div containing a one-cell table with an arrow
		/// image. The client scroll script finds it through the ids derived from the group ID.
		/// </summary>
		private string RenderScrollButtons(MenuGroup currentGroup, string upOrDown, ASPMenu control)
		{
			StringWriter html = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(html);

            // With a group ID of g1, this gives g1_UpTable for the table and g1_Up for the
            // wrapping div.
            string tableId = currentGroup.ID + "_" + upOrDown + "Table";
            string TheStyle = string.Format("z-index: 999; width:{0}; visibility: hidden; position: absolute; filter:progid:DXImageTransform.Microsoft.Alpha(opacity={1})"
				, currentGroup.Width.ToString(), currentGroup.Opacity);

			// The border is removed on the side that touches the group div, so the button and the
			// group read as one box.
			if (upOrDown == "Up")
			{
				TheStyle += "; border-bottom: none";
			}
			else
			{
				TheStyle += "; border-top: none";
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Id, currentGroup.ID + "_" + upOrDown);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, currentGroup.GroupCss);
			writer.AddAttribute(HtmlTextWriterAttribute.Style, TheStyle);
			writer.AddAttribute("onmouseover", "cancelHideAllMenus()");
			writer.AddAttribute("onmouseout", string.Format("setHideMenuTimeout({0})", control.ExpandDelayTime * 3));
			writer.RenderBeginTag(HtmlTextWriterTag.Div);			

			// Table for scroll buttons
			writer.AddAttribute(HtmlTextWriterAttribute.Id, tableId);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, control.MenuItemCss);
			writer.AddAttribute(HtmlTextWriterAttribute.Width, currentGroup.Width.ToString());			
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");									
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			// The height is half the item height, using integer division, for example
			// MenuItemHeight 25 gives height: 12.
			writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("height: {0}", (control.MenuItemHeight / 2)));

            // javascript events
            string theMouseOverEvent = string.Format("scroll('{0}', '{1}', '{2}')", tableId, upOrDown, control.MenuItemOverCss);
			// On hover the script receives the table id, the direction and the hover class.
			writer.AddAttribute("onmouseover", theMouseOverEvent);

            // On mouse-out the table is given the normal item class again.
            string theMouseOutEvent = string.Format("displayScrollOut('{0}', '{1}')", tableId, control.MenuItemCss);
			writer.AddAttribute("onmouseout", theMouseOutEvent);

			writer.RenderBeginTag(HtmlTextWriterTag.Table);						
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);						

			// Arrow images
			writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "padding: 0");										
			writer.RenderBeginTag(HtmlTextWriterTag.Td);			
		
			if (upOrDown == "Up")
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, control.ImagesURL + control.ScrollUpImage);			
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, control.ImagesURL + control.ScrollDownImage);							
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Width, "15");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");						
			writer.RenderBeginTag(HtmlTextWriterTag.Img);						
			writer.RenderEndTag();
			
			// These four calls close td, tr, table and div, in that order.
			writer.RenderEndTag();			
			writer.RenderEndTag();						
			writer.RenderEndTag();			
			writer.RenderEndTag();			

			return html.ToString();
		}		

		/// <summary>
		/// Maps the group's ExpandEffect to an Internet Explorer transition filter string, or to an
		/// empty string for any value without a case.
		/// </summary>
		private string SetupMenuEffects(MenuGroup currentGroup)
		{
			string filterValue = "progid:DXImageTransform.Microsoft.";
			// The duration is EffectDuration divided by 100, formatted with the invariant culture
			// so the decimal separator is always a point, for example 150 gives 1.5.
			string duration = ((float) currentGroup.EffectDuration/100).ToString(CultureInfo.InvariantCulture);
			Effects effect = currentGroup.ExpandEffect;
			
			switch (effect)
			{
				case Effects.Barn:
					filterValue += "Barn(orientation=vertical,duration=" + duration + ")";
					break;
				case Effects.Blinds:
					filterValue += "Blinds(bands=8,direction=up,duration=" + duration + ")";
					break;
				case Effects.Fade:					
					filterValue += "Fade(duration=" + duration + ")";					
					break;
				case Effects.Checkerboard:					
					filterValue += "CheckerBoard(direction=right,squaresx=10,squaresy=10,duration=" + duration + ")";
					break;
				case Effects.Gradientwipe:					
					filterValue += "GradientWipe(gradientsize=0.75,wipestyle=0,motion=forward,duration=" + duration + ")";
					break;
				case Effects.Inset:					
					filterValue += "Inset(duration=" + duration + ")";
					break;
				case Effects.Iris:					
					filterValue += "Iris(irisstyle=circle,motion=out,duration=" + duration + ")";
					break;
				case Effects.Pixelate:					
					filterValue += "Pixelate(maxsquare=10,duration=" + duration + ")";
					break;
				case Effects.Radialwipe:					
					filterValue += "RadialWipe(wipestyle=clock,duration=" + duration + ")";
					break;
				case Effects.Randombars:					
					filterValue += "RandomBars(orientation=horizontal,duration=" + duration + ")";
					break;
				case Effects.Randomdissolve:					
					filterValue += "RandomDissolve(duration=" + duration + ")";
					break;				
				case Effects.Slide:					
					filterValue += "Slide(slidestyle=push,bands=1,duration=" + duration + ")";
					break;
				case Effects.Spiral:					
					filterValue += "Spiral(gridsizex=16,gridsizey=16,duration=" + duration + ")";
					break;
				case Effects.Stretch:					
					filterValue += "Stretch(stretchstyle=spin,duration=" + duration + ")";		
					break;
				case Effects.Strips:					
					filterValue += "Strips(motion=right-down,duration=" + duration + ")";						
					break;
				case Effects.Wheel:					
					filterValue += "Wheel(spokes=2,duration=" + duration + ")";
					break;
				case Effects.Zigzag:					
					filterValue += "ZigZag(gridsizex=16,gridsizey=16,duration=" + duration + ")";
					break;
				// Effects without a case, including any default value, add nothing to the group
				// style.
				default :
					filterValue = string.Empty;
					break;
			}

			return filterValue;
		}
		
		/// <summary>
		/// Root groups are positioned relative with the root overlay z-index. Nested groups are
		/// absolute and hidden, and are either clipped for scrolling or given a transition effect,
		/// never both.
		/// </summary>
		private string MenuGroupWrapperDesign(ASPMenu control, MenuGroup currentGroup, int groupHeight, int width, bool isRootGroup)
		{			
			string style = string.Empty;
			if (isRootGroup)
			{
				style += string.Format("Z-INDEX: {0}; WIDTH: {1}px; POSITION: relative; VISIBILITY: hidden; filter:progid:DXImageTransform.Microsoft.Alpha(opacity={2})", 
					control.RootGroupOverlay, width, currentGroup.Opacity);										
			}
			else
			{				
				if (control.Scrollable && control.Orientation != Orientation.Allhorizontal)
				{
					if (groupHeight > currentGroup.ScrollHeight)
					{			
						// The visible height is capped at ScrollHeight with overflow-y hidden. For
						// example, a GroupHeight of 300 and a ScrollHeight of 200 show 200px and
						// leave the rest to the scroll buttons.
						style += string.Format("Z-INDEX: {0}; POSITION: absolute; WIDTH: {1}px; VISIBILITY: hidden; HEIGHT: {2}px; OVERFLOW-Y: hidden; border-bottom: none; border-top: none; filter:progid:DXImageTransform.Microsoft.Alpha(opacity={3})", 
							control.NestedGroupOverlay, width, currentGroup.ScrollHeight, currentGroup.Opacity);
					}
					else
					{
						style += string.Format("Z-INDEX: {0}; POSITION: absolute; WIDTH: {1}px; VISIBILITY: hidden; filter:progid:DXImageTransform.Microsoft.Alpha(opacity={2})", 
							control.NestedGroupOverlay, width, currentGroup.Opacity);
					}
				}
				else
				{
					// Transitions are added only when scrolling does not apply, that is when
					// scrolling is off or the orientation is Allhorizontal.
					style += string.Format("Z-INDEX: {0}; POSITION: absolute; WIDTH: {1}px; VISIBILITY: hidden; filter:progid:DXImageTransform.Microsoft.Alpha(opacity={2}){3}", 
						control.NestedGroupOverlay, width, currentGroup.Opacity, SetupMenuEffects(currentGroup));				
				}
			}

			return style;
		}
	}

	/// <summary>
	/// Plain variant: no scroll buttons, opacity or transition filters, and fixed z-index values.
	/// </summary>
	internal class SimpleMenuRenderer : MenuRenderer
	{		
		public SimpleMenuRenderer()
		{
		}

		public override string SetupDiv(System.Text.StringBuilder itemsHtml, ASPMenu control, MenuGroup currentGroup)
		{					
			StringWriter html = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(html);		

			// Are we dealing with root group	
			bool isRootGroup = control.RootGroup == currentGroup;

			// Do we need to stack items?
			bool isRootLevel = (control.Orientation == Orientation.Horizontal && isRootGroup) || control.Orientation == Orientation.Allhorizontal;

			// groupHeight is read here but has no effect on this renderer's style.
			int groupHeight = currentGroup.GroupHeight;															
			int width = 0;

			if (isRootLevel)
			{
				width = currentGroup.GroupWidth;							
			}
			else
			{
				width = currentGroup.Width;							
			}

			string theStyle = MenuGroupWrapperDesign(control, currentGroup, groupHeight, width, isRootGroup);
				
			writer.AddAttribute(HtmlTextWriterAttribute.Id, currentGroup.ID);
			writer.AddAttribute(HtmlTextWriterAttribute.Style, theStyle);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, currentGroup.GroupCss);
			writer.AddAttribute("onmouseover", "cancelHideAllMenus()");
			writer.AddAttribute("onmouseout", string.Format("setHideMenuTimeout({0})", control.ExpandDelayTime * 3));
			writer.RenderBeginTag(HtmlTextWriterTag.Div);			

			// Unlike the scrolling renderer, the table fills the div rather than taking a pixel
			// width.
			writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");			
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");						
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			
			if (isRootLevel)
			{ 			
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}

			writer.Write("{0}", itemsHtml);			
				
			if (isRootLevel)
			{
				writer.RenderEndTag();			
			}

			writer.RenderEndTag();
			writer.RenderEndTag();			

			return html.ToString();		
		}		

		/// <summary>
		/// Root groups get z-index 500 and nested groups 999, so open nested groups stack above the
		/// root bar.
		/// </summary>
		private string MenuGroupWrapperDesign(ASPMenu control, MenuGroup currentGroup, int groupHeight, int width, bool isRootGroup)
		{			
			string style = string.Empty;
			if (isRootGroup)
			{
				style += string.Format("Z-INDEX: 500; Width: {0}px; POSITION: flow; VISIBILITY: hidden", width);										
			}
			else
			{				
				style += string.Format("Z-INDEX: 999; WIDTH: {0}px; POSITION: absolute; VISIBILITY: hidden", width);										
			}

			return style;
		}
	}
}
