// Stand-in for the component library's toolbar and menu manager (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager).
// It builds the toolbars (the main menu bar as a MenuStrip, the others as ToolStrips, in the top dock area) and the
// popup menus (as drop-downs and ContextMenuStrips) from the tools the forms define, keeps them in step with each
// tool's caption, Enabled, Visible and Checked, raises ToolClick and BeforeToolDropdown, and runs the tools'
// shortcuts. Look-only settings are accepted and not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbarsManager : Component, ISupportInitialize, IMessageFilter
	{
		private ToolsCollection tools;
		private ToolbarsCollection toolbars;
		private OptionSetsCollection optionSets;
		private ToolbarSettings toolbarSettings = new ToolbarSettings();
		private List<UltraToolbarsDockArea> dockAreas = new List<UltraToolbarsDockArea>();
		private List<ToolStrip> bars = new List<ToolStrip>();
		private List<ToolStrip> menus = new List<ToolStrip>();
		private bool initializing, filtering;

		public event ToolClickEventHandler ToolClick;
		public event BeforeToolDropdownEventHandler BeforeToolDropdown;

		public UltraToolbarsManager(IContainer container)
		{
			container.Add(this);
			tools = new ToolsCollection(this);
			toolbars = new ToolbarsCollection(this);
			optionSets = new OptionSetsCollection(this);
		}

		public ToolsCollection Tools { get { return tools; } }
		public ToolbarsCollection Toolbars { get { return toolbars; } }
		public OptionSetsCollection OptionSets { get { return optionSets; } }
		public ToolbarSettings ToolbarSettings { get { return toolbarSettings; } }
		public Control DockWithinContainer { get; set; }
		public bool UseLargeImagesOnToolbar { get; set; }

		// Look and customizing, accepted.
		public bool LockToolbars { get; set; }
		public bool AlwaysShowFullMenus { get; set; }
		public int ShowFullMenusDelay { get; set; }
		public DefaultableBoolean ShowMenuShadows { get; set; }
		public bool ShowQuickCustomizeButton { get; set; }
		public bool ShowFontNamesInFont { get; set; }
		public bool ShowToolTips { get; set; }
		public IUIElementDrawFilter DrawFilter { get; set; }

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			Rebuild();
		}

		/// <summary>Shows the popup menu tool of this key at the mouse pointer.</summary>
		public void ShowPopup(string key)
		{
			ShowPopup((PopupMenuTool)tools[key], Cursor.Position);
		}

		/// <summary>Gives the control the popup menu tool of this key as its context menu.</summary>
		public void SetContextMenuUltra(Control control, string key)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Opening += delegate(object sender, CancelEventArgs e)
			{
				Fill(menu, (PopupMenuTool)tools[key]);
				e.Cancel = menu.Items.Count == 0;
			};
			control.ContextMenuStrip = menu;
		}

		internal void ShowPopup(PopupMenuTool popup, Point screenLocation)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			Fill(menu, popup);
			menu.Closed += delegate
			{
				menu.BeginInvoke((MethodInvoker)delegate { menus.Remove(menu); menu.Dispose(); });
			};
			menu.Show(screenLocation);
		}

		internal void AddDockArea(UltraToolbarsDockArea area)
		{
			if (!dockAreas.Contains(area))
				dockAreas.Add(area);
		}

		/// <summary>Builds the visible toolbars again, into the top dock area, in row and column order.</summary>
		internal void Rebuild()
		{
			if (initializing)
				return;
			foreach (ToolStrip bar in bars)
			{
				if (bar.Parent != null)
					bar.Parent.Controls.Remove(bar);
				bar.Dispose();
			}
			bars.Clear();
			if (!filtering)
			{
				Application.AddMessageFilter(this);
				filtering = true;
			}
			UltraToolbarsDockArea top = dockAreas.Find(a => a.DockedPosition == DockedPosition.Top);
			if (top == null)
				return;
			List<UltraToolbar> shown = toolbars.toolbars.FindAll(t => t.Visible);
			shown.Sort((a, b) => a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : a.DockedColumn.CompareTo(b.DockedColumn));
			// The control added last docks outermost (at the top), so the rows are added from the last to the first.
			for (int i = shown.Count - 1; i >= 0; i--)
			{
				UltraToolbar toolbar = shown[i];
				ToolStrip bar = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
				bar.Dock = DockStyle.Top;
				bar.GripStyle = ToolStripGripStyle.Hidden;
				bar.Text = toolbar.Text;
				// the menus that don't fit the width wrap to another row, as the component library's menu bar does
				if (toolbar.IsMainMenuBar)
					bar.LayoutStyle = ToolStripLayoutStyle.Flow;
				bar.SizeChanged += delegate { FitDockArea(top); };
				AddItems(bar.Items, toolbar.Tools, toolbar.IsMainMenuBar, toolbar.Settings.ToolDisplayStyle == ToolDisplayStyle.TextOnlyAlways, 0);
				top.Controls.Add(bar);
				bars.Add(bar);
				if (toolbar.IsMainMenuBar && DockWithinContainer is Form)
					((Form)DockWithinContainer).MainMenuStrip = (MenuStrip)bar;
			}
			Sync();
			FitDockArea(top);
		}

		/// <summary>The top dock area as high as its toolbars, a wrapped menu bar's rows included.</summary>
		private void FitDockArea(UltraToolbarsDockArea top)
		{
			int height = 0;
			foreach (ToolStrip bar in bars)
				height += bar.GetPreferredSize(new Size(top.Width, 0)).Height;
			top.Height = height;
		}

		private void Fill(ToolStrip menu, PopupMenuTool popup)
		{
			if (BeforeToolDropdown != null)
				BeforeToolDropdown(this, new BeforeToolDropdownEventArgs());
			ToolStripItem[] old = new ToolStripItem[menu.Items.Count];
			menu.Items.CopyTo(old, 0);
			menu.Items.Clear();
			foreach (ToolStripItem item in old)
				item.Dispose();
			AddItems(menu.Items, popup.Tools, true, false, 0);
			if (!menus.Contains(menu))
				menus.Add(menu);
			SyncItems(menu.Items);
			menu.PerformLayout();
		}

		/// <summary>One item per tool of the list that has a tool of its key in Tools, with a separator before
		/// each first in a group; Sync shows the separators that fall between shown items.</summary>
		private void AddItems(ToolStripItemCollection items, ToolsCollection list, bool onMenu, bool textOnly, int depth)
		{
			if (depth > 8)
				return;
			foreach (ToolBase instance in list)
			{
				ToolBase tool = tools.Find(instance.Key);
				if (tool == null)
					continue;
				if (instance.InstanceProps.IsFirstInGroup)
					items.Add(new ToolStripSeparator());
				items.Add(NewItem(tool, onMenu, textOnly, depth));
			}
		}

		private ToolStripItem NewItem(ToolBase tool, bool onMenu, bool textOnly, int depth)
		{
			PopupMenuTool popup = tool as PopupMenuTool;
			StateButtonTool state = tool as StateButtonTool;
			SharedProps props = tool.SharedProps;
			ToolStripItem item;
			if (onMenu)
			{
				item = new ToolStripMenuItem();
				if (!textOnly && (state == null || state.MenuDisplayStyle != StateButtonMenuDisplayStyle.DisplayCheckmark))
					item.Image = props.SmallImage(true);
			}
			else
			{
				item = popup != null ? (ToolStripItem)new ToolStripDropDownButton() : new ToolStripButton();
				Image image = UseLargeImagesOnToolbar ? props.LargeImage() ?? props.SmallImage(false) : props.SmallImage(false);
				if (!textOnly && image != null)
					item.Image = image;
				item.DisplayStyle = item.Image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
			}
			item.Tag = tool;
			if (popup != null)
			{
				ToolStripDropDownItem dropDown = (ToolStripDropDownItem)item;
				AddItems(dropDown.DropDownItems, popup.Tools, true, false, depth + 1);
				dropDown.DropDownOpening += delegate
				{
					if (BeforeToolDropdown != null)
						BeforeToolDropdown(this, new BeforeToolDropdownEventArgs());
				};
			}
			else
				item.Click += delegate { Click(tool); };
			return item;
		}

		/// <summary>A state button changes state (one of an option set that allows no all-up stays checked), then
		/// ToolClick is raised.</summary>
		private void Click(ToolBase tool)
		{
			StateButtonTool state = tool as StateButtonTool;
			if (state != null)
			{
				OptionSet set = string.IsNullOrEmpty(state.OptionSetKey) ? null : optionSets.Find(state.OptionSetKey);
				if (!state.Checked || set == null || set.AllowAllUp)
					state.Checked = !state.Checked;
			}
			if (ToolClick != null)
				ToolClick(this, new ToolClickEventArgs(tool));
		}

		/// <summary>Shows every built item as its tool now stands.</summary>
		internal void Sync()
		{
			foreach (ToolStrip bar in bars)
				SyncItems(bar.Items);
			foreach (ToolStrip menu in menus)
				SyncItems(menu.Items);
		}

		private void SyncItems(ToolStripItemCollection items)
		{
			ToolStripItem separator = null;
			bool anyShown = false;
			foreach (ToolStripItem item in items)
			{
				ToolBase tool = item.Tag as ToolBase;
				if (tool == null)
				{
					item.Available = false;
					separator = item;
					continue;
				}
				SharedProps props = tool.SharedProps;
				StateButtonTool state = tool as StateButtonTool;
				item.Text = props.Caption ?? tool.Key;
				item.Enabled = props.Enabled;
				item.Available = props.Visible;
				if (item is ToolStripMenuItem)
				{
					((ToolStripMenuItem)item).Checked = state != null && state.Checked;
					((ToolStripMenuItem)item).ShortcutKeyDisplayString = props.Shortcut == Shortcut.None ? null
						: TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)props.Shortcut);
				}
				else if (item is ToolStripButton)
					((ToolStripButton)item).Checked = state != null && state.Checked;
				if (props.Visible)
				{
					if (separator != null && anyShown)
						separator.Available = true;
					separator = null;
					anyShown = true;
				}
				if (item is ToolStripDropDownItem)
					SyncItems(((ToolStripDropDownItem)item).DropDownItems);
			}
		}

		/// <summary>A key pressed in the container's form runs the shown, enabled tool whose shortcut it is.</summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
			if ((m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) || DockWithinContainer == null)
				return false;
			Form form = DockWithinContainer.FindForm();
			Control target = Control.FromChildHandle(m.HWnd);
			if (form == null || target == null || target.FindForm() != form)
				return false;
			Keys keys = ((Keys)(int)(long)m.WParam & Keys.KeyCode) | Control.ModifierKeys;
			foreach (ToolBase tool in tools)
			{
				SharedProps props = tool.SharedProps;
				if (props.Shortcut != Shortcut.None && (Keys)props.Shortcut == keys && props.Enabled && props.Visible && !(tool is PopupMenuTool))
				{
					Click(tool);
					return true;
				}
			}
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (filtering)
			{
				Application.RemoveMessageFilter(this);
				filtering = false;
			}
			base.Dispose(disposing);
		}
	}
}
