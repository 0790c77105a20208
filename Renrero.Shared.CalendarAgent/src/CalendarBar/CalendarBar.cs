/*
 * Shows calendar groups as a stack of CalendarGroup controls and drives their right-click menus
 * through an Infragistics toolbar manager. The owner builds the control, then calls HookUp. HookUp
 * subscribes to a CalendarInfo and adds one CalendarGroup per group; later group and calendar
 * adds, removals and reloads arrive as CalendarInfo events. Clicks on groups and calendars come
 * back up as selection events; UpdateToolMenu then decides which tools the popup shows for that
 * item. Tool clicks go back to CalendarInfo or PubSubUtility. The static SaveLock is shared by
 * every instance and stops subscription updates and deletes from overlapping.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Renrero.Shared;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarAgent;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	public class CalendarBar : System.Windows.Forms.UserControl
	{

		#region Members

		/// <summary>
		/// Hot scrolling during a drag: pointer within HotScrollMargin pixels of the top or bottom
		/// edge, a scroll on every (HotScrollDelayFactor + 1)th qualifying DragOver, and
		/// HotScrollSize pixels per step.
		/// </summary>
		private const int HotScrollMargin = 8;
		private const int HotScrollDelayFactor = 1;
		private const int HotScrollSize = 4;

		/// <summary>
		/// Static, so one lock covers every CalendarBar. UpdateSubscribed sets it until
		/// OnFinishedSubscribing runs. DeleteCalendar holds it only for the length of its
		/// synchronous call.
		/// </summary>
		public static bool SaveLock = false;
		private Renrero.Shared.CalendarAgent.Calendars.CalendarInfo calInfo;
		/// <summary>
		/// Counts qualifying DragOver events since the last hot scroll; RequestHotScroll resets it
		/// to 0 each time it scrolls.
		/// </summary>
		private int hotScrollDelay = 0;
		private CalendarGroup selectedGroup;
		/// <summary>
		/// CalendarGroup controls in the order they were added; each one is also in Controls. Every
		/// lookup in this class is a linear search over this list.
		/// </summary>
		private System.Collections.ArrayList groups = new System.Collections.ArrayList();
		private System.Windows.Forms.SaveFileDialog exportDialog;
		private bool editable = true;

		private CalendarItem selectedCalendar;
		private CalendarItem indicatedCalendar;

		//Events
		public delegate void FinishedPublishingDelegate(object sender,FinishedPublishingEventArgs e);
		private FinishedPublishingDelegate finishedPublishing;

		private FinishedPublishingDelegate finishedUnPublishing;

		private CalendarItem.OnCalendarSelected calendarSelected;

		private CalendarGroup.OnGroupSelected groupSelected;

		public delegate void OnShowProperties(object sender, ShowPropertiesEventArgs e);
		private OnShowProperties showProperties;

		private CalendarInfo.OnSyncWithPalm syncWithPalm;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CalendarTree_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CalendarTree_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CalendarTree_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CalendarTree_Toolbars_Dock_Area_Right;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Exposes the shared properties of the "CalendarSynchronize" tool. Its Visible flag is
		/// still overwritten whenever UpdateToolMenu runs.
		/// </summary>
		public Infragistics.Win.UltraWinToolbars.SharedProps SyncMenuItemSharedProps
		{
			get
			{
				return (Infragistics.Win.UltraWinToolbars.SharedProps)this.toolbarManager.Tools["CalendarSynchronize"].SharedProps;
			}
		

		}

		/// <summary>
		/// The setter applies the value at once to the CalendarAdd, CalendarDelete and GroupAdd
		/// tools. Setting true shows all three until the next UpdateToolMenu recomputes them for
		/// the current item.
		/// </summary>
		public bool Editable
		{
			get
			{
				return editable;
			}
			set
			{
				editable = value;
				SetEditable();
			}
		}

		/// <summary>
		/// Only repaints the old and new items, children included, so the highlight moves. It
		/// raises no event and leaves Marked untouched.
		/// </summary>
		public CalendarItem SelectedCalendar
		{
			get
			{
				return selectedCalendar;
			}
			set
			{
				CalendarItem old = selectedCalendar;
				selectedCalendar = value;

				if(old != null)
					old.Invalidate(true);
				
				if(selectedCalendar != null)
					selectedCalendar.Invalidate(true);
			}
		}

		/// <summary>
		/// Like SelectedCalendar, but each item's group is repainted too. The old item's group is
		/// null-checked; the new item is expected to have one.
		/// </summary>
		public CalendarItem IndicatedCalendar
		{
			get
			{
				return indicatedCalendar;
			}
			set
			{
				CalendarItem old = indicatedCalendar;
				indicatedCalendar = value;
				if (old!=null)
				{
					old.Invalidate(true);
					if (old.Group!=null)
						old.Group.Invalidate();
					
				}
				if(indicatedCalendar!=null)
				{
					indicatedCalendar.Invalidate(true);
					indicatedCalendar.Group.Invalidate();
				}
			}

		}

		/// <summary>
		/// Returns the first group whose bean ID equals gid, or null if none does.
		/// calInfo_CalendarAdded and calInfo_CalendarRemoved use it to route calendars by GroupId.
		/// </summary>
		public CalendarGroup FindGroup(Guid gid)
		{
			foreach(CalendarGroup g in groups)
				if(g.Group.ID == gid)
					return g;
	
			return null;
		}

		public CalendarGroup SelectedGroup
		{
			get
			{
				return selectedGroup;
			}
			set
			{
				CalendarGroup old = selectedGroup;
				selectedGroup = value;
				if(old != null)
					old.Invalidate();

				if(selectedGroup != null)
					selectedGroup.Invalidate();
			}
		}

		/// <summary>
		/// The events use explicit accessors over private delegate fields, so the handlers below
		/// test those fields for null before invoking them.
		/// </summary>
		public event FinishedPublishingDelegate FinishedPublishing
		{
			add { finishedPublishing += value; }
			remove { finishedPublishing -= value; }
		}

		public event FinishedPublishingDelegate FinishedUnPublishing
		{
			add { finishedUnPublishing += value; }
			remove { finishedUnPublishing -= value; }
		}

		public event CalendarItem.OnCalendarSelected CalendarSelected
		{
			add { calendarSelected += value; }
			remove { calendarSelected -= value; }
		}

		public event CalendarGroup.OnGroupSelected GroupSelected
		{
			add { groupSelected += value; }
			remove { groupSelected -= value; }
		}

		public event OnShowProperties ShowProperties
		{
			add { showProperties += value; }
			remove { showProperties -= value; }
		}

		public event CalendarInfo.OnSyncWithPalm SyncWithPalm
		{
			add { syncWithPalm += value; }
			remove { syncWithPalm -= value; }
		}

		#endregion


		/// <summary>
		/// Builds only the designer controls and menus; there are no groups, and calInfo stays
		/// null, until HookUp is called.
		/// </summary>
		public CalendarBar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must run before any tool click, since every action goes through calInfo. Each call
		/// subscribes the handlers again and adds every group again.
		/// </summary>
		public void HookUp(CalendarInfo _calInfo)
		{
			calInfo = _calInfo;
			calInfo.GroupAdded += new CalendarInfo.OnGroupAdded(calInfo_GroupAdded);
			calInfo.GroupRemoved += new CalendarInfo.OnGroupRemoved(calInfo_GroupRemoved);
			calInfo.CalendarAdded += new CalendarInfo.OnCalendarAdded(calInfo_CalendarAdded);
			calInfo.CalendarRemoved += new CalendarInfo.OnCalendarRemoved(calInfo_CalendarRemoved);
			calInfo.Reloaded += new CalendarInfo.OnReloaded(calInfo_Reloaded);

			foreach(ICGroup g in calInfo.Groups)
				AddGroup(g);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the toolbar manager, so disposing it also tears down the menus and
			// tools.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar toolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Menus");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool calendarMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("CalendarMenu");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool groupMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GroupMenu");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool calendarMenu1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("CalendarMenu");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarBar));
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarAdd");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublish");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublishSecure");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarSynchronize");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarRepublishSecure");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarRepublish");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarUpdateSubscribed");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarUnpublish");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CalendarVisible", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarProperties");
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarAdd");
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarDelete");
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool groupAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarPublish = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublish");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarProperties = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarProperties");
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool calendarVisible = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CalendarVisible", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarUnpublish = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarUnpublish");
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarUpdateSubscribed = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarUpdateSubscribed");
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarSynchronize = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarSynchronize");
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool groupMenu1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GroupMenu");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarAdd");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("GroupExpand", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupProperties");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupDelete");
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("GroupExpand", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupProperties");
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarPublishSecure = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublishSecure");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarRepublish = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarRepublish");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool calendarRepublishSecure = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarRepublishSecure");
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool exportRdf = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportRDF");
			Infragistics.Win.UltraWinToolbars.ButtonTool exportIcs = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportICS");
			Infragistics.Win.UltraWinToolbars.ButtonTool export = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export");
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			this.toolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._CalendarTree_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CalendarTree_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CalendarTree_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CalendarTree_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.exportDialog = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).BeginInit();
			this.SuspendLayout();
			// 
			// toolbarManager
			// 
			this.toolbarManager.DockWithinContainer = this;
			this.toolbarManager.ShowFullMenusDelay = 500;
			toolbar1.DockedColumn = 0;
			toolbar1.DockedRow = 0;
			toolbar1.FloatingLocation = new System.Drawing.Point(201, 253);
			toolbar1.FloatingSize = new System.Drawing.Size(68, 24);
			toolbar1.Text = "Menus";
			toolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																						 calendarMenu,
																						 groupMenu});
			toolbar1.Visible = false;
			this.toolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
																										   toolbar1});
			appearance2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			calendarMenu1.Settings.HotTrackAppearance = appearance2;
			appearance4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
			appearance4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			calendarMenu1.Settings.IconAreaAppearance = appearance4;
			calendarMenu1.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			calendarMenu1.SharedProps.Caption = "Calendar";
			calendarMenu1.SharedProps.Category = "Menus";
			buttonTool11.InstanceProps.IsFirstInGroup = true;
			stateButtonTool4.InstanceProps.IsFirstInGroup = true;
			stateButtonTool4.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			buttonTool19.InstanceProps.IsFirstInGroup = true;
			calendarMenu1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							 buttonTool9,
																							 buttonTool10,
																							 buttonTool11,
																							 buttonTool12,
																							 buttonTool13,
																							 buttonTool14,
																							 buttonTool15,
																							 buttonTool16,
																							 buttonTool17,
																							 buttonTool18,
																							 stateButtonTool4,
																							 buttonTool19});
			appearance7.Image = resources.GetObject("appearance3.Image");
			calendarAdd.SharedProps.AppearancesSmall.Appearance = appearance7;
			calendarAdd.SharedProps.Caption = "Add Calendar";
			calendarAdd.SharedProps.Category = "Menus";
			appearance8.Image = resources.GetObject("appearance4.Image");
			calendarDelete.SharedProps.AppearancesSmall.Appearance = appearance8;
			calendarDelete.SharedProps.Caption = "Delete Calendar";
			calendarDelete.SharedProps.Category = "Menus";
			appearance10.Image = resources.GetObject("appearance5.Image");
			groupAdd.SharedProps.AppearancesSmall.Appearance = appearance10;
			groupAdd.SharedProps.Caption = "Add Group";
			groupAdd.SharedProps.Category = "Groups";
			appearance15.Image = resources.GetObject("appearance6.Image");
			calendarPublish.SharedProps.AppearancesSmall.Appearance = appearance15;
			calendarPublish.SharedProps.Caption = "Publish";
			calendarPublish.SharedProps.Category = "Menus";
			appearance16.Image = resources.GetObject("appearance7.Image");
			calendarProperties.SharedProps.AppearancesSmall.Appearance = appearance16;
			calendarProperties.SharedProps.Caption = "Properties";
			calendarProperties.SharedProps.Category = "Menus";
			calendarVisible.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			calendarVisible.SharedProps.Caption = "Displayed in Calendar";
			calendarVisible.SharedProps.Category = "Menus";
			appearance17.Image = resources.GetObject("appearance8.Image");
			calendarUnpublish.SharedProps.AppearancesSmall.Appearance = appearance17;
			calendarUnpublish.SharedProps.Caption = "Unpublish";
			calendarUnpublish.SharedProps.Category = "Menus";
			appearance18.Image = resources.GetObject("appearance9.Image");
			calendarUpdateSubscribed.SharedProps.AppearancesSmall.Appearance = appearance18;
			calendarUpdateSubscribed.SharedProps.Caption = "Update Now";
			calendarUpdateSubscribed.SharedProps.Category = "Menus";
			appearance19.Image = resources.GetObject("appearance10.Image");
			calendarSynchronize.SharedProps.AppearancesSmall.Appearance = appearance19;
			calendarSynchronize.SharedProps.Caption = "Sync with Palm";
			calendarSynchronize.SharedProps.Category = "Menus";
			appearance1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			groupMenu1.Settings.HotTrackAppearance = appearance1;
			appearance3.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance12.ImageBackground")));
			appearance3.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			groupMenu1.Settings.IconAreaAppearance = appearance3;
			groupMenu1.SharedProps.Caption = "Groups";
			groupMenu1.SharedProps.Category = "Groups";
			buttonTool3.InstanceProps.IsFirstInGroup = true;
			stateButtonTool1.InstanceProps.IsFirstInGroup = true;
			stateButtonTool1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			buttonTool4.InstanceProps.IsFirstInGroup = true;
			groupMenu1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																						  buttonTool1,
																						  buttonTool2,
																						  buttonTool3,
																						  stateButtonTool1,
																						  buttonTool4});
			appearance5.Image = resources.GetObject("appearance13.Image");
			buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance5;
			buttonTool5.SharedProps.Caption = "Delete Group";
			buttonTool5.SharedProps.Category = "Groups";
			stateButtonTool2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			stateButtonTool2.SharedProps.Caption = "Expanded";
			stateButtonTool2.SharedProps.Category = "Groups";
			appearance6.Image = resources.GetObject("appearance14.Image");
			buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance6;
			buttonTool6.SharedProps.Caption = "Properties";
			buttonTool6.SharedProps.Category = "Groups";
			appearance13.Image = resources.GetObject("appearance15.Image");
			calendarPublishSecure.SharedProps.AppearancesSmall.Appearance = appearance13;
			calendarPublishSecure.SharedProps.Caption = "Publish with Password";
			calendarPublishSecure.SharedProps.Category = "Menus";
			appearance14.Image = resources.GetObject("appearance16.Image");
			calendarRepublish.SharedProps.AppearancesSmall.Appearance = appearance14;
			calendarRepublish.SharedProps.Caption = "Re-Publish";
			calendarRepublish.SharedProps.Category = "Menus";
			appearance20.Image = resources.GetObject("appearance17.Image");
			calendarRepublishSecure.SharedProps.AppearancesSmall.Appearance = appearance20;
			calendarRepublishSecure.SharedProps.Caption = "Re-Publish";
			calendarRepublishSecure.SharedProps.Category = "Menus";
			exportRdf.SharedProps.Caption = "as RDF Calendar...";
			exportRdf.SharedProps.Category = "Menus";
			exportIcs.SharedProps.Caption = "as ICS Calendar...";
			exportIcs.SharedProps.Category = "Menus";
			appearance21.Image = resources.GetObject("appearance18.Image");
			export.SharedProps.AppearancesSmall.Appearance = appearance21;
			export.SharedProps.Caption = "Export";
			export.SharedProps.Category = "Menus";
			this.toolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																									calendarMenu1,
																									calendarAdd,
																									calendarDelete,
																									groupAdd,
																									calendarPublish,
																									calendarProperties,
																									calendarVisible,
																									calendarUnpublish,
																									calendarUpdateSubscribed,
																									calendarSynchronize,
																									groupMenu1,
																									buttonTool5,
																									stateButtonTool2,
																									buttonTool6,
																									calendarPublishSecure,
																									calendarRepublish,
																									calendarRepublishSecure,
																									exportRdf,
																									exportIcs,
																									export});
			this.toolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarManager_ToolClick);
			// 
			// _CalendarTree_Toolbars_Dock_Area_Top
			// 
			this._CalendarTree_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this._CalendarTree_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._CalendarTree_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CalendarTree_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._CalendarTree_Toolbars_Dock_Area_Top.Name = "_CalendarTree_Toolbars_Dock_Area_Top";
			this._CalendarTree_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(160, 0);
			this._CalendarTree_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarManager;
			// 
			// _CalendarTree_Toolbars_Dock_Area_Bottom
			// 
			this._CalendarTree_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this._CalendarTree_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._CalendarTree_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CalendarTree_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 504);
			this._CalendarTree_Toolbars_Dock_Area_Bottom.Name = "_CalendarTree_Toolbars_Dock_Area_Bottom";
			this._CalendarTree_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(160, 0);
			this._CalendarTree_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarManager;
			// 
			// _CalendarTree_Toolbars_Dock_Area_Left
			// 
			this._CalendarTree_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this._CalendarTree_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._CalendarTree_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CalendarTree_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._CalendarTree_Toolbars_Dock_Area_Left.Name = "_CalendarTree_Toolbars_Dock_Area_Left";
			this._CalendarTree_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 504);
			this._CalendarTree_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarManager;
			// 
			// _CalendarTree_Toolbars_Dock_Area_Right
			// 
			this._CalendarTree_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this._CalendarTree_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._CalendarTree_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CalendarTree_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(160, 0);
			this._CalendarTree_Toolbars_Dock_Area_Right.Name = "_CalendarTree_Toolbars_Dock_Area_Right";
			this._CalendarTree_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 504);
			this._CalendarTree_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarManager;
			// 
			// exportDialog
			// 
			this.exportDialog.Filter = "Calendar Files (*.ics)|*.ics|RDF Calendar Files (*.rdf)|*.rdf";
			this.exportDialog.FilterIndex = 2;
			this.exportDialog.Title = "Export Calendar";
			// 
			// CalendarBar
			// 
			this.AllowDrop = true;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.Controls.Add(this._CalendarTree_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._CalendarTree_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._CalendarTree_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._CalendarTree_Toolbars_Dock_Area_Bottom);
			this.Name = "CalendarBar";
			this.Size = new System.Drawing.Size(160, 504);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.CalendarBar_DragOver);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CalendarBar_MouseDown);
			((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Drag Support

		/// <summary>
		/// Acts only when the drag carries a CalendarDragObject and a vertical scrollbar is
		/// showing. AutoScrollPosition reads back negative offsets but is set with positive ones,
		/// hence -pos.Y. Example: scrolled 40 pixels down, pos.Y is -40, so the top edge sets 36
		/// and the bottom edge sets 44.
		/// </summary>
		public void RequestHotScroll(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(CalendarDragObject)) && this.VScroll)
			{
				Point p = this.PointToClient(new Point(e.X,e.Y));
				Point pos = this.AutoScrollPosition;
		
				// The counter rises on every qualifying event, even away from the edges. A pointer
				// that has lingered mid-bar therefore scrolls on its first event inside a margin.
				hotScrollDelay++;

				if (p.Y <= HotScrollMargin && hotScrollDelay > HotScrollDelayFactor)
				{
					this.AutoScrollPosition = new Point(0,-pos.Y-HotScrollSize);
					hotScrollDelay = 0;
					return;
				}
				else if (p.Y >= this.Height - HotScrollMargin && hotScrollDelay > HotScrollDelayFactor)
				{
					this.AutoScrollPosition = new Point(0,-pos.Y+HotScrollSize);
					hotScrollDelay = 0;
				}
			}
		}

		#endregion


		#region Gui

		/// <summary>
		/// Docks the new group at the top and wires its events to this bar. It is selected and
		/// announced before its calendars are added, so listeners see it while it is still empty.
		/// </summary>
		private CalendarGroup AddGroup(Renrero.Shared.CalendarBeans.Groups.ICGroup g)
		{
			CalendarGroup cg = new CalendarGroup(g);
			this.Controls.Add(cg);
			groups.Add(cg);
			cg.Dock = DockStyle.Top;

			cg.CalendarSelected += new CalendarItem.OnCalendarSelected(OnCalendarSelected);
			cg.GroupSelected += new CalendarGroup.OnGroupSelected(OnGroupSelected);
			cg.CalendarMarked += new CalendarItem.OnCalendarMarked(OnCalendarMarked);
			cg.ShowProperties += new OnShowProperties(group_ShowProperties);
			
			cg.Selected = true;
			OnGroupSelected(cg, new GroupSelectedEventArgs(cg));

			foreach(Renrero.Shared.CalendarBeans.Calendars.ICCalendar c in g.Calendars)
				cg.AddItem(c);

			return cg;
		}
		
		/// <summary>
		/// Matches the bean by reference. If no group matches, null is passed on and the overload
		/// below does nothing.
		/// </summary>
		private void RemoveGroup(Renrero.Shared.CalendarBeans.Groups.ICGroup g)
		{
			CalendarGroup group = null;
			foreach(CalendarGroup g2 in groups)
				if (g2.Group == g)
				{
					group = g2;
					break;
				}

			RemoveGroup(group);
		}

		/// <summary>
		/// Taking the group out of the list first keeps later loops over groups from reaching a
		/// disposed control.
		/// </summary>
		private void RemoveGroup(CalendarGroup group)
		{
			if (group != null)
			{
				groups.Remove(group);
				// Dispose destroys the group's window, then takes it off the bar. Taken off first, the group
				// repaints itself with no bar when a message box holds the bar disabled (its enabled state changes).
				group.Dispose();
			}
		}

		/// <summary>
		/// Shows or hides only the three add/delete tools named here; the other tools keep whatever
		/// UpdateToolMenu set.
		/// </summary>
		private void SetEditable()
		{
			toolbarManager.Tools["CalendarAdd"].SharedProps.Visible = editable;
			toolbarManager.Tools["CalendarDelete"].SharedProps.Visible = editable;
			toolbarManager.Tools["GroupAdd"].SharedProps.Visible = editable;
		}

		#endregion


		#region Calendar

		/// <summary>
		/// Does nothing without a selected calendar; otherwise CalendarInfo adds the appointment to
		/// that calendar.
		/// </summary>
		private void AddAppointment(DateTime start, DateTime end, bool allday)
		{
			if(SelectedCalendar == null)
				return;

			calInfo.AddAppointment(SelectedCalendar.Calendar,start,end,allday);
		}

		/// <summary>
		/// The tool handler maps its four publish tools onto the two flags: Publish is (false,
		/// true), PublishSecure (true, true), Republish (false, false), RepublishSecure (true,
		/// false). Completion comes back through OnFinishedPublishing.
		/// </summary>
		public void Publish(bool secure, bool prompt)
		{
			if(SelectedCalendar != null)
			{
				ICCalendar cal = SelectedCalendar.Calendar;

				PubSubUtility.Instance.Publish(cal,new PubSubUtility.FinishedPublishingDelegate(OnFinishedPublishing),secure,this,prompt);
			}
		}

		/// <summary>
		/// Acts only on a subscribed calendar. The lock is set before the call and cleared only in
		/// OnFinishedSubscribing, so a second request meanwhile gets the "Cannot Update" box.
		/// </summary>
		public void UpdateSubscribed()
		{
			if(SelectedCalendar != null && SelectedCalendar.Calendar.Subscribed)
			{
				if (SaveLock)
				{
					SMessageBox.Show(
						this,
						"Your calendars are currently updating or saving, please try again in a few moments",
						"Cannot Update", MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				SaveLock = true;
				PubSubUtility.Instance.UpdateSubscribed(SelectedCalendar.Calendar, new PubSubUtility.FinishedSubscribingDelegate(this.OnFinishedSubscribing),this);
					
			}
		}

		/// <summary>
		/// Cancelling the dialog does nothing. Otherwise the extension picks the format. A name
		/// with neither ".rdf" nor ".ics" gets one from the chosen filter (1 is ICS; the default 2
		/// is RDF), so "Work" with filter 1 becomes "Work.ics". The lowercased copy makes
		/// "Work.RDF" count as RDF. Any exception is logged and leaves succeeded false, so the
		/// warning box follows.
		/// </summary>
		private void ExportCalendar()
		{
			if (exportDialog.ShowDialog(this.TopLevelControl) == DialogResult.OK)
			{
				bool succeeded = false;
				
				try
				{
					string ofname = exportDialog.FileName.ToLower();
					string filename = exportDialog.FileName;

					if (!ofname.EndsWith(".rdf") && !ofname.EndsWith(".ics") )
					{
						if (exportDialog.FilterIndex == 1)
							filename += ".ics";
						else
							filename += ".rdf";
					}

					if (filename.EndsWith(".rdf") || ofname.EndsWith(".rdf"))
						succeeded = calInfo.ExportCalendarAsRDF(SelectedCalendar.Calendar, filename);
					else
						succeeded = calInfo.ExportCalendarAsICS(SelectedCalendar.Calendar, filename);
				}
				catch(Exception e)
				{
					Log.WriteLine(LogLevel.Error, "Unable to export the calendar you have specified. {0}", e.Message);				
				}
				
				if(!succeeded)
					SMessageBox.Show("eventSherpa was unable to export the calendar you have specified.",
						"Export Calendar",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}		


		private void OnFinishedPublishing(object sender, FinishedPublishingEventArgs e)
		{
			// The menu is refreshed with the current selection's Marked state before listeners are
			// notified; with no selection (the calendar was ticked off meanwhile) it is unmarked.
			UpdateToolMenu(e.ICCalendar, SelectedCalendar != null && SelectedCalendar.Marked);

			if (finishedPublishing != null)
				finishedPublishing(this, e);
		}

		/// <summary>
		/// Clears SaveLock whether or not the update succeeded, and before the failure box, so the
		/// box does not keep the lock held.
		/// </summary>
		private void OnFinishedSubscribing(object sender, FinishedSubscribingEventArgs e)
		{
			UpdateToolMenu(e.Calendar, SelectedCalendar != null && SelectedCalendar.Marked);
			this.calInfo.FinishedSubscribing(e.Calendar);
			SaveLock = false;
			if (!e.Succeeded)
			{
				SMessageBox.Show(
					"eventSherpa was unable to display the subscribed calendar: " + e.Calendar.Name ,
					"Subscribing", MessageBoxButtons.OK,MessageBoxIcon.Warning);

			}
		}

		/// <summary>
		/// Completion comes back through OnFinishedUnPublishing.
		/// </summary>
		private void UnPublish()
		{
			ICCalendar cal = SelectedCalendar.Calendar;
			if (cal != null)
				PubSubUtility.Instance.UnPublish(cal,new PubSubUtility.FinishedPublishingDelegate(OnFinishedUnPublishing),this);

		}

		/// <summary>
		/// Listeners hear first. Then the menu and the selected item are refreshed, and Update
		/// paints the invalidated areas at once.
		/// </summary>
		private void OnFinishedUnPublishing(object sender, FinishedPublishingEventArgs e)
		{
			if (finishedUnPublishing != null)
				finishedUnPublishing(this, e);

			UpdateToolMenu(e.ICCalendar, SelectedCalendar != null && SelectedCalendar.Marked);
			if (SelectedCalendar != null)
				SelectedCalendar.UpdateInfo();
			this.Update();
		}

		/// <summary>
		/// Refreshes the display of every calendar item in every group.
		/// </summary>
		public void UpdateInfo()
		{
			foreach(CalendarGroup g in groups)
				foreach(CalendarItem c in g.Items)
					c.UpdateInfo();
		}

		/// <summary>
		/// Matches by reference and refreshes every matching item, not only the first.
		/// </summary>
		public void UpdateInfo(ICCalendar calendar)
		{
			foreach(CalendarGroup g in groups)
				foreach(CalendarItem c in g.Items)
					if(c.Calendar == calendar)
						c.UpdateInfo();
		}

		public void UpdateInfo(ICGroup group)
		{
			foreach(CalendarGroup g in groups)
				if(g.Group == group)
					g.UpdateInfo();
		}

		/// <summary>
		/// Stops at the first match. If nothing matches, the current indicated calendar is left as
		/// it was.
		/// </summary>
		public void IndicateCalendar(ICCalendar calendar)
		{
			foreach(CalendarGroup g in groups)
				foreach(CalendarItem c in g.Items)
					if(c.Calendar == calendar)
					{
						IndicatedCalendar = c;
						return;
					}
		}

		/// <summary>
		/// Besides selecting the item, this marks it. The first match wins; if none matches,
		/// nothing changes.
		/// </summary>
		public void SelectCalendar(ICCalendar calendar)
		{
			foreach(CalendarGroup g in groups)
				foreach(CalendarItem c in g.Items)
					if(c.Calendar == calendar)
					{
						SelectedCalendar = c;
						c.Marked = true;
						return;
					}
		}
		/// <summary>
		/// Calendar Changed.  Update interface.
		/// </summary>
		public void OnCalendarChanged(ICCalendar calendar)
		{
			UpdateInfo(calendar);
		}

		/// <summary>
		/// Refused while a subscription update holds SaveLock.
		/// </summary>
		private void DeleteCalendar(ICCalendar cal)
		{
			if (SaveLock)
			{
				SMessageBox.Show(
					this,
					"Your calendars are currently updating or saving, please try again in a few moments",
					"Cannot Delete", MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			SaveLock = true;
			calInfo.DeleteCalendar(cal);
			SaveLock = false;
		}
		
		#endregion
		#region Toolbar
		/// <summary>
		/// Tool was clicked
		/// </summary>
		private void toolbarManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "CalendarAdd":
					// Properties are then shown for whatever SelectedCalendar is once AddCalendar
					// returns.
					calInfo.AddCalendar(this.SelectedGroup.Group, new Renrero.Shared.CalendarBeans.Calendars.ICCalendar("New Calendar"));
					
					if (showProperties != null)
						showProperties(this, new ShowPropertiesEventArgs(SelectedCalendar.Calendar));
					break;

				case "CalendarDelete":
					DeleteCalendar(SelectedCalendar.Calendar);
					break;

				case "Export":
					ExportCalendar();
					break;

				case "GroupAdd":
					calInfo.NewGroup();
					if (showProperties != null)
						showProperties(this, new ShowPropertiesEventArgs(this.SelectedGroup.Group));
					break;

				case "CalendarPublish":
					Publish(false,true);
					break;

				case "CalendarPublishSecure":
					Publish(true,true);
					break;

				case "CalendarRepublish":
					Publish(false,false);
					break;

				case "CalendarRepublishSecure":
					Publish(true,false);
					break;

				case "CalendarUpdateSubscribed":
					UpdateSubscribed();
					break;

				case "CalendarProperties":
					if (showProperties != null)
						showProperties(this, new ShowPropertiesEventArgs(SelectedCalendar.Calendar));
					break;

				case "CalendarVisible":
					// The state button has already toggled when ToolClick fires, so its Checked
					// value is the new marked state.
					SelectedCalendar.Marked = ((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.toolbarManager.Tools["CalendarVisible"]).Checked;
					break;

				case "CalendarUnpublish":
					UnPublish();
					break;

				case "GroupDelete":
					calInfo.RemoveGroup(this.SelectedGroup.Group);
					break;

				case "GroupProperties":
					if (showProperties != null)
						showProperties(this, new ShowPropertiesEventArgs(this.SelectedGroup.Group));
					break;

				case "GroupExpand":
					// As with CalendarVisible, the post-click Checked state becomes the group's
					// Open flag.
					this.SelectedGroup.Open = ((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.toolbarManager.Tools["GroupExpand"]).Checked;
					break;

				case "CalendarSynchronize":
					if(syncWithPalm != null)
						syncWithPalm(this, new System.EventArgs());
					break;
			}

			// MoveTo tools carry their target CalendarGroup in SharedProps.Tag. The calendar is
			// added to the target before it is removed from the source group.
			if (e.Tool.Key.StartsWith("MoveTo"))
			{
				CalendarGroup from = this.SelectedGroup;
				CalendarGroup to = (CalendarGroup)e.Tool.SharedProps.Tag;

				to.AddItem(SelectedCalendar.Calendar);
				from.RemoveItem(SelectedCalendar.Calendar,false);
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Responds to calendar selected event.  Fire to main frame and handle selecting other calendars.
		/// </summary>
		private void OnCalendarSelected(object sender, CalendarSelectedEventArgs e)
		{

			// Listeners are told first. The menu is then rebuilt for the calendar's type and
			// marked state, and shown at the click point only when ShowMenu asks for it.
			if (calendarSelected != null)
				calendarSelected(this, e);

			UpdateToolMenu(e.Calendar, e.Item.Marked);
			if(e.ShowMenu)
				((Infragistics.Win.UltraWinToolbars.PopupMenuTool)this.toolbarManager.Tools["CalendarMenu"]).ShowPopup(e.Click);

		}

		/// <summary>
		/// Updates the appearance of the toolbar based on the current selection
		/// </summary>
		private void UpdateToolMenu(object viewing, bool marked)
		{
			// Every tool except MoveTo entries is hidden first, so each branch below lists only
			// what it shows. For a group, marked means Open and sets the GroupExpand check.
			foreach(Infragistics.Win.UltraWinToolbars.ToolBase tool in toolbarManager.Tools)
				if (!tool.Key.StartsWith("MoveTo"))
					tool.SharedProps.Visible = false;
		

			if(viewing is ICCalendar)
			{
				ICCalendar cal = (ICCalendar)viewing;
				switch(cal.Type)
				{
					#region Calendar
					
					// Standard calendars: published ones lose Delete and both Publish tools, and
					// show Unpublish plus the Re-Publish variant matching Secure.
					case ICCalendar.Types.Standard:
					
						toolbarManager.Tools["CalendarAdd"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarDelete"].SharedProps.Visible  = true;
						toolbarManager.Tools["CalendarVisible"].SharedProps.Visible = true;
						((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.toolbarManager.Tools["CalendarVisible"]).Checked = marked;
						
						toolbarManager.Tools["CalendarPublish"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarPublishSecure"].SharedProps.Visible = true;
						toolbarManager.Tools["Export"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarProperties"].SharedProps.Visible = true;

						if (cal.Published)
						{
							toolbarManager.Tools["CalendarUnpublish"].SharedProps.Visible = true;
							if (cal.Secure)
								toolbarManager.Tools["CalendarRepublishSecure"].SharedProps.Visible = true;
							else
								toolbarManager.Tools["CalendarRepublish"].SharedProps.Visible = true;

						
							//Hide the delete and publish buttons when in a published state.
							toolbarManager.Tools["CalendarDelete"].SharedProps.Visible  = false;

							toolbarManager.Tools["CalendarPublish"].SharedProps.Visible = false;
							toolbarManager.Tools["CalendarPublishSecure"].SharedProps.Visible = false;
							
						}
			
						break;
					#endregion		
            
					#region Appointment
            
					// Subscribed calendars get Update Now in place of the publish tools.
					case ICCalendar.Types.Subscribed:
						
						toolbarManager.Tools["CalendarAdd"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarDelete"].SharedProps.Visible  = true;
						toolbarManager.Tools["CalendarVisible"].SharedProps.Visible = true;
						((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.toolbarManager.Tools["CalendarVisible"]).Checked = marked;
						
						toolbarManager.Tools["Export"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarUpdateSubscribed"].SharedProps.Visible = true;
						
						toolbarManager.Tools["CalendarProperties"].SharedProps.Visible = true;
						break;  
					#endregion

					#region UpdatableCalendar
					// System calendars offer only Update Now, Add Calendar and Properties; there
					// is no delete, visibility or export tool.
					case ICCalendar.Types.System:
						toolbarManager.Tools["CalendarUpdateSubscribed"].SharedProps.Visible = true;
						
						toolbarManager.Tools["CalendarAdd"].SharedProps.Visible = true;

						toolbarManager.Tools["CalendarProperties"].SharedProps.Visible = true;
						break;
						#endregion

					#region "Private/Remembered Calendar"
					// Palm calendars follow the Standard rules and add Sync with Palm.
					case ICCalendar.Types.Palm:

						toolbarManager.Tools["CalendarAdd"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarDelete"].SharedProps.Visible  = true;
						toolbarManager.Tools["CalendarVisible"].SharedProps.Visible = true;
						((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.toolbarManager.Tools["CalendarVisible"]).Checked = marked;


						toolbarManager.Tools["CalendarPublish"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarPublishSecure"].SharedProps.Visible = true;
						toolbarManager.Tools["Export"].SharedProps.Visible = true;
						toolbarManager.Tools["CalendarProperties"].SharedProps.Visible = true;


						if (cal.Published)
						{
							toolbarManager.Tools["CalendarUnpublish"].SharedProps.Visible = true;
							if (cal.Secure)
								toolbarManager.Tools["CalendarRepublishSecure"].SharedProps.Visible = true;
							else
								toolbarManager.Tools["CalendarRepublish"].SharedProps.Visible = true;

						
							//Hide the delete and publish buttons when in a published state.
							toolbarManager.Tools["CalendarDelete"].SharedProps.Visible  = false;

							toolbarManager.Tools["CalendarPublish"].SharedProps.Visible = false;
							toolbarManager.Tools["CalendarPublishSecure"].SharedProps.Visible = false;
							
						}

						toolbarManager.Tools["CalendarSynchronize"].SharedProps.Visible = true;
						break;
						#endregion
				}
			}			
			else if(viewing is ICGroup)
			{
				toolbarManager.Tools["GroupAdd"].SharedProps.Visible = true;
				toolbarManager.Tools["GroupDelete"].SharedProps.Visible = true;
				toolbarManager.Tools["CalendarAdd"].SharedProps.Visible = true;
				toolbarManager.Tools["GroupProperties"].SharedProps.Visible = true;
				toolbarManager.Tools["GroupExpand"].SharedProps.Visible = true;
				((Infragistics.Win.UltraWinToolbars.StateButtonTool)this.toolbarManager.Tools["GroupExpand"]).Checked = marked;
			}
			else
			{
				// Reached for null, as from a right-click on the bar's own background; only Add
				// Group is left.
				toolbarManager.Tools["GroupAdd"].SharedProps.Visible = true;
			}
			// A bar that is not editable keeps the add and delete tools hidden.
			if (!editable)
				SetEditable();
		}

		/// <summary>
		/// Responds to group selected event.  Fires group selected event to main frame.
		/// </summary>
		private void OnGroupSelected(object sender, GroupSelectedEventArgs e)
		{
			// The menu is rebuilt only when it is about to be shown, with the group's Open state
			// driving the GroupExpand check.
			if(groupSelected != null)
				groupSelected(this,e);

			if(e.ShowMenu)
			{
				UpdateToolMenu(e.Group.Group,e.Group.Open);
			
				(this.toolbarManager.Tools["GroupMenu"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool).ShowPopup(e.Where);
			
			}

		}

		/// <summary>
		/// Responds to calendar marked event.
		/// </summary>
		private void OnCalendarMarked(object sender, CalendarMarkedEventArgs e)
		{
			// ShowCalendar runs for both marking and unmarking. Unmarking the selected calendar
			// also clears the selection, which OnFinishedPublishing relies on.
			this.calInfo.ShowCalendar(e.Calendar);

			if(!e.Marked && SelectedCalendar != null && e.Calendar == SelectedCalendar.Calendar)
				SelectedCalendar = null;
		}

		/// <summary>
		/// Shows every calendar item in the group through calInfo.
		/// </summary>
		private void OnGroupMarked(object sender, GroupMarkedEventArgs e)
		{
			foreach(CalendarItem c in e.Group.Items)
				calInfo.ShowCalendar(c.Calendar);
		}

		#endregion

		private void CalendarBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// Passing null leaves only Add Group in the group menu.
				this.UpdateToolMenu(null,false);

				(this.toolbarManager.Tools["GroupMenu"] as Infragistics.Win.UltraWinToolbars.PopupMenuTool).ShowPopup();
			}
		}

		/// <summary>
		/// Passes the group's own sender through, unlike the other relays, which send this.
		/// </summary>
		private void group_ShowProperties(object sender, ShowPropertiesEventArgs e)
		{
			if(showProperties != null)
				showProperties(sender,e);
		}

		private void CalendarBar_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drag-over on the bar itself feeds hot scrolling; AllowDrop is set in the designer.
			RequestHotScroll(e);
		}

		#region HookUp Events

		private void calInfo_GroupAdded(object sender, GroupEventArgs e)
		{
			AddGroup(e.Group);
		}
		
		private void calInfo_GroupRemoved(object sender, GroupEventArgs e)
		{
			// The field is cleared directly, with no repaint. The first remaining group, if any,
			// is then selected and announced.
			RemoveGroup(e.Group);
			
			this.selectedGroup = null;

			if(groups.Count > 0)
			{ 
				((CalendarGroup)groups[0]).Select();
				OnGroupSelected(sender,new GroupSelectedEventArgs((CalendarGroup)groups[0]));
			}
				
		}

		private void calInfo_CalendarAdded(object sender, CalendarEventArgs e)
		{
			
			CalendarGroup group = FindGroup(e.Calendar.GroupId);
			if(group != null)
				group.AddItem(e.Calendar);
		}

		private void calInfo_CalendarRemoved(object sender, CalendarEventArgs e)
		{
			// Routed by GroupId. The selection field is cleared without a repaint, and the owning
			// group becomes the selection.
			CalendarGroup group = FindGroup(e.Calendar.GroupId);
			if(group != null)
			{
				group.RemoveItem(e.Calendar,true);

				this.selectedCalendar = null;

				group.Select();
				OnGroupSelected(sender,new GroupSelectedEventArgs(group));
			}
		}

		private void calInfo_Reloaded(object sender, EventArgs e)
		{
			// Iterates a clone because RemoveGroup takes entries out of groups. After the rebuild,
			// both selection fields are cleared even though AddGroup selected each new group.
			foreach(CalendarGroup g in groups.Clone() as ArrayList)
				RemoveGroup(g);
	
			foreach(ICGroup g in calInfo.Groups)
				AddGroup(g);

			this.selectedGroup = null;
			this.selectedCalendar = null;
		}

		#endregion
	}
}
