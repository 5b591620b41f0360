/*
 * Choice lists for the menu control: data source, orientation, browser kind, link target,
 * transition effect and text alignment.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvvaLix.ASPMenu
{
	public enum Source 
	{
		XML = 0,
		Database = 1,
		Programmatic = 2
	}

	public enum Orientation 
	{
		Horizontal = 0,
		Vertical = 1,
		Allhorizontal = 2
	}

	public enum WebBrowser 
	{
		IE = 0,
		NN = 1
	}

	public enum Target 
	{
		/// <summary>
		/// Member names are spelled like HTML target keywords, underscore included.
		/// </summary>
		_blank = 0,
		_parent = 1,
		_self = 2,
		_top =3
	}

	public enum Effects
	{
		None = 0,
		Barn = 1,
		Blinds = 2,
		Checkerboard = 3,
		Fade = 4,
		Gradientwipe = 5,
		Inset = 6,
		Iris = 7,
		Pixelate = 8,
		Radialwipe = 9,
		Randombars = 10,
		Randomdissolve = 11,
		Slide = 12,
		Spiral = 13,
		Stretch = 14,
		Strips = 15,
		Wheel = 16,
		Zigzag = 17
	}

	/// <summary>
	/// Values are implicit, numbered 0 to 3 in order.
	/// </summary>
	public enum TextAlign
	{
		Left,
		Center,
		Right,
		Justify
	}
}
