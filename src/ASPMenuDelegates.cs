/*
 * Declares the handler signature for menu events that carry ASPMenuEventArgs.
 */
using System;

namespace EvvaLix.ASPMenu
{
	public delegate void ASPMenuEventHandler(Object sender, ASPMenuEventArgs e);
}
