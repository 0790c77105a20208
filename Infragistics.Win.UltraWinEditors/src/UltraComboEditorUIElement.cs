using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win;
using System.Diagnostics;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;
using Microsoft.Win32;




namespace Infragistics.Win.UltraWinEditors
{
	#region UltraComboEditorUIElement Class

	/// <summary>
	/// UltraComboEditor UIElement.
	/// </summary>
	public class UltraComboEditorUIElement : ControlUIElementBase
	{
		#region Private Members

		/// <summary>
		/// Stores if the mouse is over the element or not.
		/// </summary>
		private bool mouseOver = false;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="UltraComboEditorUIElement"/> 
		/// </summary>
		public UltraComboEditorUIElement( UltraComboEditor ultraComboEditor ) : base( ultraComboEditor, ultraComboEditor )
		{
		}

		#endregion Constructor

		#region PositionChildElements

		/// <summary>
		/// Positions the editor element
		/// </summary>
		protected override void PositionChildElements()
		{
			UltraComboEditor control = this.Control as UltraComboEditor;

			// The old children are kept aside so the existing editor element can be reused instead
			// of recreated on every layout pass.
			UIElementsCollection oldChildElements = this.childElementsCollection;

			// This is a workaround for the really rare case where some method
			// does this.ChildElements.Clear and then this.PositionChildElements.
			// If this isn't done we may end up with a NRE when we call ChildElements.Add
			//
			if ( null != this.childElementsCollection )
				this.childElementsCollection = null;

			EditorWithComboUIElement embeddableUIElement = 
				UIElement.ExtractExistingElement( oldChildElements, typeof( EditorWithComboUIElement ), true ) as EditorWithComboUIElement;

			// A null here means a fresh element is about to be created, and only a fresh element
			// has not yet had the control's mouse handlers attached; hooking a reused one again
			// would add duplicate handlers.
			bool hookMouseEvents = null == embeddableUIElement;

			EditorWithComboUIElement newEmbeddableUIElement = 
				control.EditorWithCombo.GetEmbeddableElement( this, 
				control.Owner, control, 
				this.ShouldDisplayDropdown, 
				false, true, 

				embeddableUIElement ) as EditorWithComboUIElement;

			// The editor element fills the area inside the borders; the borders themselves are
			// drawn by this element.
			newEmbeddableUIElement.Rect = this.RectInsideBorders;
			base.ChildElements.Add( newEmbeddableUIElement );

			// Hooking happens after the element is added so the handlers attach to the element
			// that is actually in the tree.
			if ( hookMouseEvents )
				control.HookIntoEditorMouseEvents( newEmbeddableUIElement );
		}

		#endregion PositionChildElements

		#region InitAppearance

		/// <summary>
		/// Called when the element needs to resolves it's appearance.
		/// </summary>
		/// <param name="appearance">The appearance the element should modify.  Note
		/// this is a ref parameter</param>
		/// <param name="requestedProps">A flags enumeration that specifies the properties
		/// that are actually required.  This should be modified if you set non-default
		/// values for properties that don't appear in this enumeration.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraComboEditor control = (UltraComboEditor)this.Control;
			control.ResolveAppearance( ref appearance, ref requestedProps );
		}

		#endregion InitAppearance

		#region OnPreMouseDown

		/// <summary>
		/// Called before OnMouseDown
		/// </summary>
		/// <param name="msgInfo">Message information</param>
		/// <returns>Returns true to stop further processing.</returns>
		protected override bool OnPreMouseDown( ref MouseMessageInfo msgInfo ) 
		{
			UltraComboEditor uce = this.Control as UltraComboEditor;

			// When mouse handling is bypassed, returning true stops the press from reaching the
			// base element or the editor.
			if ( null != uce && uce.BypassMouseHandling )
				return true;
			
			return base.OnPreMouseDown( ref msgInfo );
		}

		#endregion // OnPreMouseDown

		#region OnMouseUp

		/// <summary>
		/// Called when the mouse is released over the element.
		/// </summary>
		/// <param name="e">Information about the event</param>
		/// <returns>Returns true to stop further processing.</returns>
		protected override bool OnMouseUp( MouseEventArgs e ) 
		{
			UltraComboEditor uce = (UltraComboEditor)this.Control;

			// Mirrors the mouse-down check so a release is not handled when the matching press was
			// suppressed.
			if ( null != uce && uce.BypassMouseHandling )
				return true;

			return base.OnMouseUp( e );
		}

		#endregion // OnMouseUp

		#region OnMouseEnter

		/// <summary>
		/// Called when the mouse enters the bounding rectangle of the element. 
		/// </summary>
		protected override void OnMouseEnter( )
		{
			// Just invalidate the element if we are in that appearance mode
			// -AND- we need to switch our child item
			//
			this.mouseOver = true;
			UltraComboEditor ctl = this.Control as UltraComboEditor;

			// Only the OnMouseEnter style changes whether the button is shown, so child elements
			// are rebuilt only then.
			if ( ctl.DropDownButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter )
				this.DirtyChildElements( true );

			base.OnMouseEnter();
		}

		#endregion
	
		#region OnMouseOverChange

		/// <summary>
		/// Called when the mouse leaves the bounding rectangle of the element.
		/// </summary>
		protected override void OnMouseLeave( )
		{
			// Just invalidate the element if we are in that appearance mode
			// -AND- we need to switch our child item
			//
			this.mouseOver = false;
			UltraComboEditor ctl = this.Control as UltraComboEditor;

			// AlwaysInEditMode also rebuilds on leave because the drawn active state depends on
			// the mouse-over state.
			if ( ctl.DropDownButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter || 
				 ctl.AlwaysInEditMode )
				this.DirtyChildElements( true );

			base.OnMouseLeave();
		}

		#endregion

		#region BorderSides

		/// <summary>
		/// A combination of borders, of type Border3DSide. To exclude a border, bitwise OR (|) the Border3DSide with All and then bitwise exclusive OR (^) the result with the Border3DSide for the border to exclude. The following code represents the syntax to exclude the left border: Border3DSide.All | Border3DSide.Left ^ Border3DSide.Left.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				// Operator precedence makes this All | (Left ^ Left), which is All | 0, so every
				// side is kept.
				return Border3DSide.All | Border3DSide.Left ^ Border3DSide.Left;
			}
		}

		#endregion
		
		internal bool ShouldDisplayDropdown
		{
			get
			{
				UltraComboEditor control = this.Control as UltraComboEditor;

				// In design mode the button is shown for every style except Never, so the layout
				// can be seen without hovering.
				if ( control.IsDesignMode && 
					control.DropDownButtonDisplayStyle != ButtonDisplayStyle.Never )
					return true;

				switch ( control.DropDownButtonDisplayStyle )
				{
					case ButtonDisplayStyle.Always :
					{
						return true;
					}
					case ButtonDisplayStyle.Never :
					{
						return false;
					}
					case ButtonDisplayStyle.OnMouseEnter :
					{
						EditorWithComboUIElement ewcUIElement = 
							this.GetDescendant( typeof( EditorWithComboUIElement ) ) as EditorWithComboUIElement;

						// Once the editor element exists its edit mode decides; before that, focus
						// on the control stands in for it.
						if ( null != ewcUIElement )
							return this.mouseOver || ewcUIElement.Editor.IsInEditMode;

						return this.mouseOver || this.Control.ContainsFocus;
					}
					default:
					{
						Debug.Assert( false, "Invalid button display style for ultra combo editor."  );
						// An unknown style falls back to showing the button in release builds.
						return true;
					}
				}
			}
		}

		internal bool IsMouseOverElement
		{
			get
			{
				// The hosted element's hot-tracking state takes precedence over the flag kept by
				// enter and leave events.
				if ( null != this.EmbeddableElement )
					return this.EmbeddableElement.IsHotTracking;

				return this.mouseOver;
			}
		}

		internal EmbeddableUIElementBase EmbeddableElement
		{
			get
			{
				return this.GetDescendant( typeof( EmbeddableUIElementBase ) ) as EmbeddableUIElementBase;
			}
		}
	}

	#endregion UltraComboEditorUIElement Class

}
