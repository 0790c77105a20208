using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;

namespace Renrero.Shared.Controls
{
	/// <summary>
	/// Carries the new state of the resizer button.
	/// </summary>
	public class ResizerStateChangedEventArgs
	{
		private SmartSplitter.ResizerState state;
		public SmartSplitter.ResizerState State { get { return state; } }

		public ResizerStateChangedEventArgs(SmartSplitter.ResizerState _state)
		{
			state = _state;
		}

	}


	/// <summary>
	/// A splitter with a resizer button that collapses or restores its docked control.
	/// </summary>
	[Designer(typeof(SmartSplitterDesigner))]
	public partial class SmartSplitter : System.Windows.Forms.Splitter
	{
		#region Enumerators
		/// <summary>
		/// Splitters can exist in 2 orientations depending on whether the docking style
		/// is left/right or up/down.
		/// </summary>
		public enum OrientationState { Vertical, Horizontal }

		/// <summary>
		/// This enumerator represents the different states of the resizer button
		/// </summary>
		public enum ResizerState { Off, Over, Down }
		#endregion

		#region Delegates
		/// <summary>
		/// Event Delegate Methods for OnResizerStateChanged
		/// </summary>
		public delegate void OnResizerStateChanged(object sender, ResizerStateChangedEventArgs e);
		#endregion

		#region Static Images
		// images from resources
		private static Bitmap[] closedImagesVertical = new Bitmap[3];
		private static Bitmap[] openImagesVertical = new Bitmap[3];
		private static Bitmap[] buddyImagesVertical = new Bitmap[3];

		private static Bitmap[] closedImagesHorizontal = new Bitmap[3];
		private static Bitmap[] openImagesHorizontal = new Bitmap[3];

		private static Bitmap bgVertical;
		private static Bitmap bgHorizontal;

		// static constructor, loads the resizer images
		static SmartSplitter() 
		{
			// background image
			bgVertical = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.bg.bmp"));
			// The horizontal image is a rotated copy of the vertical one, so only one background
			// resource needs to be embedded.
			bgHorizontal = (Bitmap)bgVertical.Clone();
			bgHorizontal.RotateFlip(RotateFlipType.Rotate90FlipNone);

	
			// closed vertical
			closedImagesVertical[(int)ResizerState.Down] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.closed_down.bmp"));
			// Each array is indexed by the integer value of ResizerState, so the enum order Off,
			// Over, Down must stay in line with the three slots.
			closedImagesVertical[(int)ResizerState.Off] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.closed_off.bmp"));
			closedImagesVertical[(int)ResizerState.Over] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.closed_over.bmp"));

			// opened vertical
			openImagesVertical[(int)ResizerState.Off] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.open_off.bmp"));
			openImagesVertical[(int)ResizerState.Over] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.open_over.bmp"));
			openImagesVertical[(int)ResizerState.Down] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.open_down.bmp"));

			// buddy vertical images
			buddyImagesVertical[(int)ResizerState.Off] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.SmartSplitterBuddy.right_off.bmp"));
			buddyImagesVertical[(int)ResizerState.Over] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.SmartSplitterBuddy.right_over.bmp"));
			buddyImagesVertical[(int)ResizerState.Down] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.SmartSplitterBuddy.right_down.bmp"));


			// horizontal closed arrays
			closedImagesHorizontal[(int)ResizerState.Down] = (Bitmap)closedImagesVertical[(int)ResizerState.Down].Clone();
			closedImagesHorizontal[(int)ResizerState.Down].RotateFlip(RotateFlipType.Rotate90FlipNone);

			closedImagesHorizontal[(int)ResizerState.Off] = (Bitmap)closedImagesVertical[(int)ResizerState.Off].Clone();
			closedImagesHorizontal[(int)ResizerState.Off].RotateFlip(RotateFlipType.Rotate90FlipNone);

			closedImagesHorizontal[(int)ResizerState.Over] = (Bitmap)closedImagesVertical[(int)ResizerState.Over].Clone();
			closedImagesHorizontal[(int)ResizerState.Over].RotateFlip(RotateFlipType.Rotate90FlipNone);

			// horizontal open arrays
			openImagesHorizontal[(int)ResizerState.Down] = (Bitmap)openImagesVertical[(int)ResizerState.Down].Clone();
			openImagesHorizontal[(int)ResizerState.Down].RotateFlip(RotateFlipType.Rotate90FlipNone);

			openImagesHorizontal[(int)ResizerState.Off] = (Bitmap)openImagesVertical[(int)ResizerState.Off].Clone();
			openImagesHorizontal[(int)ResizerState.Off].RotateFlip(RotateFlipType.Rotate90FlipNone);

			openImagesHorizontal[(int)ResizerState.Over] = (Bitmap)openImagesVertical[(int)ResizerState.Over].Clone();
			openImagesHorizontal[(int)ResizerState.Over].RotateFlip(RotateFlipType.Rotate90FlipNone);

		}
		#endregion

		#region Event handling triggers

		public event OnResizerStateChanged ResizerStateChanged;
		public event EventHandler BeforeOpenClose;
		public event EventHandler AfterOpen;
		public event EventHandler AfterClose;
		#endregion

		#region Vars - Instance
		private  Bitmap bg;
		private  Rectangle resizerRect;
		private  Rectangle buddyRect;
		private  Bitmap[] closedImages;
		private  Bitmap[] openImages;
		private  Bitmap[] buddyImages;
		private  Point dest;

		/// <summary>
		/// This is the size restored to ExtraPosition in horizontal mode when the splitter closes.
		/// </summary>
		private int preferredExtraPosition = 100;
		private Control dockedControl;
		/// <summary>
		/// The splitter starts open, and savedDock is None until the first close, so setting Open
		/// to true before any close does nothing.
		/// </summary>
		private bool open = true;
		private bool clicking = false;
		private bool resizing = false;
		private ResizerState state = ResizerState.Off;
		/// <summary>
		/// Holds the docked control's extent as it was after the last drag, measured by
		/// ExtraPosition.
		/// </summary>
		private int extraPositionSaved = -1;
		private DockStyle savedDock = DockStyle.None;


		#endregion

		#region Construction & Destruct
		public SmartSplitter() 
		{
			InitializeComponent();

			// The control paints itself in OnPaint; double buffering together with painting only
			// in WM_PAINT stops the resizer images from flickering.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// This method and recalcDest are called here and from Dock and OnResize, but their
			// code is not part of this partial class file.
			SetOrientation();
			recalcDest();

		}

		private void InitializeComponent()
		{
		}
		#endregion

		#region Properties
		public OrientationState Orientation 
		{
			get 
			{
				// Left or Right docking gives a vertical bar; any other Dock value, including None
				// and Fill, counts as horizontal.
				if (Dock == DockStyle.Left || Dock == DockStyle.Right) 
				{
					return OrientationState.Vertical;
				}
				else
				{
					return OrientationState.Horizontal;
				}
			}
		}

		public bool IsVertical 
		{
			get { return Orientation == OrientationState.Vertical; }
		}

		public override DockStyle Dock
		{
			get 
			{
				return base.Dock;
			}
			set 
			{
				base.Dock = value;
				// Changing Dock flips the orientation, so the orientation settings must be
				// refreshed right after.
				SetOrientation();

			}
		}

		[Browsable(false)]
		public Control DockedControl
		{
			get { return dockedControl; }
			set { dockedControl = value; }
		}

		[Browsable(false)]
		public int ExtraPosition
		{
			get
			{
				// A closed splitter reports 0, so callers comparing against MinExtra see a closed
				// panel as too small.
				if (!open) return 0;
				if (IsVertical) 
				{
					// This is the distance from the split to the parent's far edge. For example, a
					// parent 800 wide with a SplitPosition of 600 gives 200. It needs a non-null
					// Parent.
					return Parent.Width - base.SplitPosition;
				}
				else
				{
					return Parent.Height - base.SplitPosition;
				}
			}
			set
			{
				// Width is tested even in horizontal mode. A docked control with zero width makes
				// the set do nothing.
				if (dockedControl != null && dockedControl.Width > 0)
				{
					if (IsVertical) 
					{
						base.SplitPosition = Parent.Width - value;
					}
					else
					{
						base.SplitPosition = Parent.Height - value;
					}
				}
			}
		}

		[Browsable(false)]
		public bool Open
		{
			get { return open; }
			set
			{
				// The flag is set before SetOpen runs, because SetOpen reads open to decide which
				// way to go.
				open = value;
				SetOpen();
			}
		}

		#endregion

		#region Events


		/// <summary>
		/// If the hosting form has been moved or resized, this resizes
		/// the splitter correctly.
		/// </summary>
		protected override void InitLayout()
		{
			base.InitLayout();
			if (Parent != null) 
			{
				// The handler is attached on every InitLayout and never detached, so re-parenting
				// or a repeated layout init leaves extra subscriptions behind.
				Parent.Resize += new EventHandler(Parent_Resize);
			}

		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
		}

		/// <summary>
		/// Adjust the position of the resizer button and redraw
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			recalcDest ();
			
			this.Refresh();
		}


		/// <summary>
		/// If we down above the resizer, handle the resize;
		/// otherwise, pass up to normal splitter mousedown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press on the button only marks the click; the toggle waits for the mouse-up so
			// that releasing away from the button cancels it.
			if (IsInResizerArea(e.X, e.Y)) 
			{
				clicking = true;			
				State = ResizerState.Down;
				redrawResizer();
			}
			else
			{
				// assume resizing
				if (open) 
				{
					resizing = true;
					base.OnMouseDown(e);
				}
			}
		}


		protected override void OnMouseLeave(EventArgs e)
		{
			State = ResizerState.Off;
			redrawResizer();

			base.OnMouseLeave (e);
		}


		/// <summary>
		/// Opens or closes the splitter
		/// </summary>
		public void Close() 
		{
			Open = !Open;
			State = ResizerState.Over;
			redrawResizer();
		}


		/// <summary>
		/// If you up's above the resizer, call close; otherwise create a normal
		/// splitter resize on mouse up;
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A drag that started outside the button and ends over it is never taken as a click.
			if (IsInResizerArea(e.X, e.Y) && !resizing)
			{
				Open = !Open;
				State = ResizerState.Over;
				redrawResizer();
			}
			else
			{
				if (open) 
				{
					base.OnMouseUp(e);
					// The extent is recorded after each completed drag so it can be restored
					// later.
					extraPositionSaved = ExtraPosition;
				}
			}
			clicking = false;
			resizing = false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// are we dragging or in open state
			if (IsInResizerArea(e.X, e.Y) && !resizing)
			{
				if (clicking) 
				{
					if (State != ResizerState.Down) 
					{
						State = ResizerState.Down;
						redrawResizer();
					}
				} 
				else 
				{
					if (State != ResizerState.Over) 
					{
						State = ResizerState.Over;
						redrawResizer();
					}
				}

				// always check this, we dont want the cursor to change
				if (Cursor != Cursors.Arrow) 
				{
					Cursor = Cursors.Arrow;
				}
			
			}
			else
			{
				// While a button press is held and the pointer moves off, the button goes back to
				// Off without starting a resize.
				if (clicking) 
				{
					if (State != ResizerState.Off) 
					{
						State = ResizerState.Off;
						redrawResizer();
					}

					// always check this, we dont want the cursor to change
					if (Cursor != Cursors.Arrow) 
					{
						Cursor = Cursors.Arrow;
					}
				
				} 
				else 
				{
					if (open) 
					{
						base.OnMouseMove(e);
						SetCursor();
						if (State != ResizerState.Off) 
						{
							State = ResizerState.Off;
							redrawResizer();
						}
					}
				}
			}
		}


		/// <summary>
		/// Sets the cursor depending on the orientation
		/// </summary>
		public void SetCursor()
		{
			if (IsVertical) 
			{
				if (Cursor != Cursors.VSplit) Cursor = Cursors.VSplit;
			}
			else
			{
				if (Cursor != Cursors.HSplit) Cursor = Cursors.HSplit;
			}
		}


		/// <summary>
		/// standard paint method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			Bitmap img = null;
			
			if (open) 
			{
				// State indexes the image arrays directly, so it must always be one of the three
				// defined enum values.
				img = openImages[(int)State];				
			}
			else
			{
				img = closedImages[(int)State];				
			}

			Rectangle rect = new Rectangle(dest, resizerRect.Size);
			e.Graphics.DrawImage(img, rect);

			if (IsVertical) 
			{
				// Only vertical splitters draw the buddy image, which matches the area IsInResizerArea
				// accepts for clicks.
				e.Graphics.DrawImage(buddyImages[(int)State], buddyRect);
				
			}
		}

		/// <summary>
		/// Because we're drawing a bg, we keep these as overrides
		/// </summary>		
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get { return bg; }
			// Assignments are ignored, so the designer cannot replace the background that is
			// painted.
			set { }
		}

		/// <summary>
		/// This hides Size instead of overriding it, so code that goes through a Control reference
		/// bypasses the thickness lock below.
		/// </summary>
		public new Size Size
		{
			get
			{
				if (IsVertical) 
				{
					return new Size(resizerRect.Width, base.Size.Height);
				}
				else 
				{
					return new Size(base.Size.Width, resizerRect.Size.Height);
				}
			}
			set
			{
				// The thickness of the bar is pinned to the resizer image; only its length can be
				// set.
				if (IsVertical) 
				{
					base.Size = new Size(resizerRect.Width, value.Height);
				}
				else
				{
					base.Size = new Size(value.Width, resizerRect.Height);
				}

			}

		}


		/// <summary>
		/// Gets / sets the state of the image, change on move over and down.
		/// </summary>
		internal ResizerState State
		{
			get { return state; }
			set
			{
				state = value;

				if (ResizerStateChanged != null) 
				{
					// This fires on every assignment, even when the value has not changed; the
					// callers check for a change before assigning.
					ResizerStateChanged(this, new ResizerStateChangedEventArgs(state));
				}
			}
		}


		internal bool HasBuddy
		{
			// A buddy subscribes to ResizerStateChanged, but so can any other handler, so this is
			// true for any subscriber.
			get { return ResizerStateChanged != null; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// A splitter buddy has to be able to tell the splitter to change
		/// the state of its button.
		/// </summary>
		/// <param name="_state"></param>
		public void ForceState(ResizerState _state)
		{
			// Writes the field directly so that ResizerStateChanged does not fire. That avoids the
			// buddy being notified back about the change it caused itself.
			state = _state;
			redrawResizer();
		}


		/// <summary>
		/// A splitter buddy is also able to change the open state of the splitter.
		/// </summary>
		public void ToggleOpen()
		{
			Open = !open;
		}

		private bool IsInResizerArea(Point coord) 
		{ 
			return IsInResizerArea(coord.X, coord.Y);
		}

		private bool IsInResizerArea(int x, int y) 
		{
			if (IsVertical) 
			{
				// The buddy area also counts as the button. In vertical mode the bar spans from x
				// 0 to the image width, and dest.Y places it along the length.
				return (buddyRect.Contains(x, y) ||
					(y >= dest.Y && y <= dest.Y + resizerRect.Height && x >= 0 && x <= resizerRect.Width));
			}
			else 
			{
				return (buddyRect.Contains(x, y) ||
					(x >= dest.X && x <= dest.X + resizerRect.Width && y >= 0 && y <= resizerRect.Height));
			}
		}


		/// <summary>
		/// This is where the magic happens, this method determines whether the splitter should 
		/// contract or expand its docked control based on the open flag and the saved dock.
		/// </summary>
		private void SetOpen() 
		{
			// Opening needs a dock that was saved by an earlier close. If none was saved, setting
			// open to true does nothing.
			if (open && savedDock != DockStyle.None) 
			{
				if (dockedControl != null) 
				{
					OpenSplitter();
				}
			} 
			else if (!open) 
			{
				if (dockedControl != null) 
				{
					CloseSplitter();
				}
			}
		}


		/// <summary>
		/// Closes a splitter - at best, contracts it to the little down arrow and for
		/// vertically docked controls puts the buddy in place
		/// </summary>
		public void CloseSplitter() 
		{
			// BeforeOpenClose is raised twice per close, once here and once again after the docks
			// change.
			FireBeforeOpenClose();
	
			Parent.SuspendLayout();

			// The docked control moves to the front before it becomes Fill, so it fills the space
			// left beside the splitter instead of the whole parent.
			dockedControl.BringToFront();
			// The control's own dock is saved so OpenSplitter can put it back.
			savedDock = dockedControl.Dock;

			dockedControl.Dock = DockStyle.Fill;
			if (this.IsVertical) 
			{
				Dock = DockStyle.Right;
			}
			else
			{
				// In horizontal mode the saved extent is reset to the preferred value.
				extraPositionSaved = preferredExtraPosition;
				Dock = DockStyle.Bottom;
			}

		
			FireBeforeOpenClose();

			// Suspending layout until every dock change is done avoids a visible intermediate
			// layout.
			Parent.ResumeLayout();

			if (AfterClose != null) 
			{
				AfterClose(this, new EventArgs());
			}
		}


		/// <summary>
		/// Has the opposite effect of close...
		/// </summary>
		public void OpenSplitter() 
		{
			FireBeforeOpenClose();
			
			Parent.SuspendLayout();
	
			if (IsVertical) 
			{
				Dock = DockStyle.Left;
			}
			else
			{
				Dock = DockStyle.Top;
			}
	
			// The control sends to the back after its dock is restored, so it takes the docking
			// slot ahead of the splitter again.
			dockedControl.Dock = savedDock;
			dockedControl.SendToBack();

			FireBeforeOpenClose();

			Parent.ResumeLayout();

			// This is done after ResumeLayout so that ExtraPosition reads the laid-out
			// SplitPosition.
			if ((ExtraPosition < MinExtra)) 
			{
				ExtraPosition = MinExtra;
			}

			if (AfterOpen != null) 
			{
				AfterOpen(this, new EventArgs());
			}
		}

		private void FireBeforeOpenClose()
		{
			if (BeforeOpenClose != null) 
			{
				BeforeOpenClose(this, new EventArgs());
			}
		}

		private void redrawResizer()
		{
			Invalidate(new Rectangle(dest, resizerRect.Size));
			// Only the button and buddy areas are repainted, not the whole bar.
			Invalidate(buddyRect);
		}

		/// <summary>
		/// Used to ensure propper closed position if form size changes
		/// </summary>
		private void Parent_Resize(object sender, EventArgs e)
		{
			// This is skipped while the splitter is closed, hidden, or being sized to zero width,
			// for example while minimised.
			if (Parent != null && 
				Parent.Width > 0 && 
				Parent.Visible && 
				Visible && 
				dockedControl != null && 
				dockedControl.Visible &&
				open) 
			{
				if ((ExtraPosition < MinExtra)) 
				{
					ExtraPosition = MinExtra;
				}
			}
		}

		#endregion
	}
}
