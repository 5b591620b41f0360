// EvvaLix ASPMenu client script: shows, places, scrolls and hides the menu groups that the control renders.
// Embedded as EvvaLix.ASPMenu.jscript.iescript.js and as EvvaLix.ASPMenu.jscript.nnscript.js.
// An item's id is its group's id + "_" + its index; its child group's id is the item's id without that last "_".

var aspMenuOpenGroups = new Array();
var aspMenuShowTimer = null;
var aspMenuHideTimer = null;
var aspMenuScrollTimer = null;

// Startup call: shows the root group of the menu
function setupSpan(name)
{
	var root = document.getElementById(name + "_00");
	if (root != null)
	{
		root.style.visibility = "visible";
	}
}

function displayRootMouseOver(itemId, openOnClick, orientation, expandDelayTime, overCss, statusBarTip, offsetX, offsetY)
{
	highlightItem(itemId, overCss, statusBarTip);
	if (openOnClick != 1)
	{
		showChildGroupLater(itemId, orientation == 0 || orientation == 2, expandDelayTime, offsetX, offsetY);
	}
}

// onmousedown of a root item when the groups open on click
function openMenu(itemId, orientation, expandDelayTime, overCss, statusBarTip, offsetX, offsetY)
{
	highlightItem(itemId, overCss, statusBarTip);
	showChildGroup(itemId, orientation == 0 || orientation == 2, offsetX, offsetY);
}

function displayMouseOver(itemId, orientation, expandDelayTime, overCss, statusBarTip, offsetX, offsetY)
{
	highlightItem(itemId, overCss, statusBarTip);
	showChildGroupLater(itemId, orientation == 2, expandDelayTime, offsetX, offsetY);
}

function displayMouseOut(itemId, css)
{
	clearTimeout(aspMenuShowTimer);
	highlightItem(itemId, css, "");
}

function openLink(href, target)
{
	if (target == "_blank")
	{
		window.open(href);
	}
	else if (target == "_parent")
	{
		parent.location.href = href;
	}
	else if (target == "_top")
	{
		top.location.href = href;
	}
	else
	{
		location.href = href;
	}
}

function cancelHideAllMenus()
{
	clearTimeout(aspMenuHideTimer);
}

// Every nested group hides ms after the mouse leaves a group, unless it comes back over a group first
function setHideMenuTimeout(ms)
{
	clearTimeout(aspMenuHideTimer);
	aspMenuHideTimer = setTimeout(function() { hideGroupsBelow(""); }, ms);
}

// Scrolls the group of a scroll button while the mouse is over the button
function scroll(tableId, upOrDown, overCss)
{
	var group = document.getElementById(tableId.substring(0, tableId.lastIndexOf("_")));
	var step = (upOrDown == "Up") ? -5 : 5;
	document.getElementById(tableId).className = overCss;
	clearInterval(aspMenuScrollTimer);
	aspMenuScrollTimer = setInterval(function() { group.scrollTop += step; }, 30);
}

function displayScrollOut(tableId, css)
{
	clearInterval(aspMenuScrollTimer);
	document.getElementById(tableId).className = css;
}

function highlightItem(itemId, css, statusBarTip)
{
	document.getElementById(itemId).className = css;
	window.status = statusBarTip;
}

function showChildGroupLater(itemId, below, expandDelayTime, offsetX, offsetY)
{
	clearTimeout(aspMenuShowTimer);
	aspMenuShowTimer = setTimeout(function() { showChildGroup(itemId, below, offsetX, offsetY); }, expandDelayTime);
}

// Hides the open groups below the item's group, then shows the item's child group beside or below the item
function showChildGroup(itemId, below, offsetX, offsetY)
{
	var groupId = itemId.substring(0, itemId.lastIndexOf("_"));
	var childId = groupId + itemId.substring(itemId.lastIndexOf("_") + 1);
	var item = document.getElementById(itemId);
	var group = document.getElementById(childId);
	hideGroupsBelow(groupId);
	if (group == null)
	{
		return;
	}
	var up = document.getElementById(childId + "_Up");
	var down = document.getElementById(childId + "_Down");
	var x = pageOffset(item, "offsetLeft") - pageOffset(group.offsetParent, "offsetLeft") + offsetX;
	var y = pageOffset(item, "offsetTop") - pageOffset(group.offsetParent, "offsetTop") + offsetY;
	if (below)
	{
		y += item.offsetHeight;
	}
	else
	{
		x += item.offsetWidth;
	}
	if (up != null)
	{
		placeElement(up, x, y);
		y += up.offsetHeight;
	}
	placeElement(group, x, y);
	if (down != null)
	{
		placeElement(down, x, y + group.offsetHeight);
	}
	group.scrollTop = 0;
	setGroupVisibility(childId, "visible");
	aspMenuOpenGroups[aspMenuOpenGroups.length] = childId;
}

// Hides every open group whose id extends groupId: the groups opened from it and below
function hideGroupsBelow(groupId)
{
	var stillOpen = new Array();
	for (var i = 0; i < aspMenuOpenGroups.length; i++)
	{
		var id = aspMenuOpenGroups[i];
		if (id.length > groupId.length && id.substring(0, groupId.length) == groupId)
		{
			setGroupVisibility(id, "hidden");
		}
		else
		{
			stillOpen[stillOpen.length] = id;
		}
	}
	aspMenuOpenGroups = stillOpen;
}

// Shows or hides a group with its scroll buttons, playing its transition filter where the browser has one
function setGroupVisibility(groupId, visibility)
{
	var group = document.getElementById(groupId);
	var filters = group.filters;
	var transition = (visibility == "visible" && filters && filters.length > 1) ? filters[filters.length - 1] : null;
	if (transition != null)
	{
		transition.apply();
	}
	group.style.visibility = visibility;
	if (transition != null)
	{
		transition.play();
	}
	var buttons = new Array(groupId + "_Up", groupId + "_Down");
	for (var i = 0; i < buttons.length; i++)
	{
		var button = document.getElementById(buttons[i]);
		if (button != null)
		{
			button.style.visibility = visibility;
			// today's browsers give every element a scroll method, which the button's onmouseover would call in place of this script's
			document.getElementById(buttons[i] + "Table").scroll = scroll;
		}
	}
}

function placeElement(element, x, y)
{
	element.style.left = x + "px";
	element.style.top = y + "px";
}

// The element's offsetLeft or offsetTop summed up its offsetParent chain
function pageOffset(element, property)
{
	var total = 0;
	for (; element != null; element = element.offsetParent)
	{
		total += element[property];
	}
	return total;
}
