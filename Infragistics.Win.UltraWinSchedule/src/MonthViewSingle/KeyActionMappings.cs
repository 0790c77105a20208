/*
 * Supplies the month view's default keyboard bindings and the state rules for each action.
 * LoadDefaultMappings builds KeyActionMapping entries and adds them to the base collection. Each
 * entry pairs a key with an action, a set of states that block it, a set of states it needs,
 * modifier keys that block it and modifier keys it needs. CreateActionStateMappingsCollection
 * repeats the blocking and needed states per action, as long values, in a separate table. The
 * indexer and GetEnumerator both call VerifyMappingsAreLoaded before reading.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// Collection of the key/action mappings of the month view.
	/// </summary>
	public class KeyActionMappings : KeyActionMappingsBase
	{
		#region Constructor

		/// <summary>
		/// Constructs an instance of KeyActionMappings
		/// </summary>
		public KeyActionMappings( ) : base( 75 )
		{
		}

		#endregion // Constructor

		#region LoadDefaultMappings

		/// <summary>
		/// Loads the default key/action mappings.
		/// </summary>
		public override void LoadDefaultMappings( )
		{
			// Argument order is key, action, disallowed states, required states, disallowed
			// modifiers, required modifiers. Two Tab entries show how modifiers choose between
			// mappings. With plain Tab, NextActivityByTab matches, but PreviousActivityByTab fails
			// because it needs Shift. With Shift+Tab, NextActivityByTab is blocked by Shift, and
			// PreviousActivityByTab matches because it only rejects Alt. Enter has three entries.
			// ExitEditModeAndSaveChanges needs ActivityInEditMode, while the other two disallow
			// that state. Home is also blocked on DayFirstInWeek, F2 on ActivityIsLocked, and
			// Space needs Ctrl.
			KeyActionMapping[] defaultMappings = new KeyActionMapping[]
			{
				new KeyActionMapping( Keys.Right, UltraMonthViewSingleAction.NextDay, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.Left, UltraMonthViewSingleAction.PreviousDay, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.Up, UltraMonthViewSingleAction.SameDayOfWeekInPreviousWeek, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.Down, UltraMonthViewSingleAction.SameDayOfWeekInNextWeek, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.Home, UltraMonthViewSingleAction.FirstDayInWeek, UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.DayFirstInWeek, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.End, UltraMonthViewSingleAction.LastDayInWeek, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.PageUp, UltraMonthViewSingleAction.ScrollUpByLargeChange, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.PageDown, UltraMonthViewSingleAction.ScrollDownByLargeChange, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt, 0 ),
				new KeyActionMapping( Keys.Tab, UltraMonthViewSingleAction.NextActivityByTab, 0, UltraMonthViewSingleState.Day, SpecialKeys.Alt | SpecialKeys.Shift, 0 ),
				new KeyActionMapping( Keys.Tab, UltraMonthViewSingleAction.PreviousActivityByTab, 0, UltraMonthViewSingleState.Day, SpecialKeys.Alt, SpecialKeys.Shift ),
				new KeyActionMapping( Keys.Space, UltraMonthViewSingleAction.ToggleDaySelection, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day, SpecialKeys.Alt | SpecialKeys.Shift, SpecialKeys.Ctrl ),
				new KeyActionMapping( Keys.F2, UltraMonthViewSingleAction.EnterEditMode, UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.ActivityIsLocked, UltraMonthViewSingleState.Day, SpecialKeys.Alt | SpecialKeys.Ctrl | SpecialKeys.Shift, 0 ),
				new KeyActionMapping( Keys.Escape, UltraMonthViewSingleAction.ExitEditModeAndCancelChanges, 0, UltraMonthViewSingleState.ActivityInEditMode, SpecialKeys.Alt | SpecialKeys.Ctrl | SpecialKeys.Shift, 0 ),
				new KeyActionMapping( Keys.Enter, UltraMonthViewSingleAction.DisplayAppointmentDialog, UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.PivotItemIsDay, UltraMonthViewSingleState.PivotItemIsActivity | UltraMonthViewSingleState.SelectedAppointments | UltraMonthViewSingleState.AutoAppointmentDialogEnabled, SpecialKeys.Alt | SpecialKeys.Ctrl | SpecialKeys.Shift, 0 ),
				new KeyActionMapping( Keys.Enter, UltraMonthViewSingleAction.ExitEditModeAndSaveChanges, 0, UltraMonthViewSingleState.ActivityInEditMode, SpecialKeys.Alt | SpecialKeys.Ctrl | SpecialKeys.Shift, 0 ),
				new KeyActionMapping( Keys.Enter, UltraMonthViewSingleAction.AddNewAppointment, UltraMonthViewSingleState.ActivityInEditMode, UltraMonthViewSingleState.Day | UltraMonthViewSingleState.NoSelectedActivities, SpecialKeys.Alt | SpecialKeys.Ctrl | SpecialKeys.Shift, 0 ),
				new KeyActionMapping( Keys.Delete, UltraMonthViewSingleAction.RemoveSelectedActivities, UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.PivotItemIsDay, UltraMonthViewSingleState.PivotItemIsActivity, SpecialKeys.Alt | SpecialKeys.Ctrl | SpecialKeys.Shift, 0 )
			};

			// add the default mappings to the collection.
			//
			for ( int i = 0; i < defaultMappings.Length; i++ )
				base.Add( defaultMappings[i] );
		}

		#endregion // LoadDefaultMappings

		#region Indexer

		/// <summary>
		/// Gets or sets the mapping at the specified index.
		/// </summary>
		public KeyActionMapping this[ int index ]
		{
			// Reads run VerifyMappingsAreLoaded on the base before the lookup, so the collection
			// is in its loaded state before an index is used.
			get
			{
				base.VerifyMappingsAreLoaded( );
				// GetItem returns an untyped object; the cast gives callers a KeyActionMapping
				// without casting themselves.
				return (KeyActionMapping)base.GetItem( index );
			}
			// Writes also call VerifyMappingsAreLoaded before touching the list, keeping reads and
			// writes consistent.
			set
			{
				base.VerifyMappingsAreLoaded( );
				// Assigns straight into the base List at the index, replacing that entry rather
				// than appending through Add.
				base.List[ index ] = value;
			}
		}

		#endregion // Indexer

		#region GetEnumerator

		/// <summary>
		/// Returns a type safe enumerator.
		/// </summary>
		public KeyActionMappingEnumerator GetEnumerator( )
		{
			// Called before the enumerator is built, so enumeration starts over the same
			// collection state that the indexer sees.
			base.VerifyMappingsAreLoaded( );
			// Returns the nested typed enumerator, whose Current already yields KeyActionMapping,
			// so foreach loops need no cast.
			return new KeyActionMappingEnumerator( this );
		}

		#endregion // GetEnumerator

		#region CopyTo

		/// <summary>
		/// Copies the mappings into the array starting at the specified index.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in the array to start at.</param>
		public void CopyTo( KeyActionMapping[] array, int index )
		{
			// Forwards to the base CopyTo, which takes the typed array, without the
			// VerifyMappingsAreLoaded call that the indexer and enumerator make.
			base.CopyTo( array, index );
		}

		#endregion // CopyTo

		#region CreateActionStateMappingsCollection

		/// <summary>
		/// Creates the collection of the states disallowed and required by each action.
		/// </summary>
		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection( )
		{
			// Each ActionStateMapping is action, disallowed states, required states, with the
			// flags cast to long. Entries mirror the state arguments of the key mappings above.
			// For example, RemoveSelectedActivities is disallowed under ActivityInEditMode or
			// PivotItemIsDay and requires PivotItemIsActivity, matching its Delete binding.
			// Changing a state rule in one table without the other leaves the two out of step.
			ActionStateMapping[] stateMappings = new ActionStateMapping[]
			{
				new ActionStateMapping( UltraMonthViewSingleAction.NextDay, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.PreviousDay, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.SameDayOfWeekInPreviousWeek, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.SameDayOfWeekInNextWeek, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.FirstDayInWeek, (long)( UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.DayFirstInWeek ), (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.LastDayInWeek, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.ScrollUpByLargeChange, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.ScrollDownByLargeChange, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.NextActivityByTab, 0L, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.PreviousActivityByTab, 0L, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.ToggleDaySelection, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.EnterEditMode, (long)( UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.ActivityIsLocked ), (long)UltraMonthViewSingleState.Day ),
				new ActionStateMapping( UltraMonthViewSingleAction.ExitEditModeAndCancelChanges, 0L, (long)UltraMonthViewSingleState.ActivityInEditMode ),
				new ActionStateMapping( UltraMonthViewSingleAction.DisplayAppointmentDialog, (long)( UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.PivotItemIsDay ), (long)( UltraMonthViewSingleState.PivotItemIsActivity | UltraMonthViewSingleState.SelectedAppointments | UltraMonthViewSingleState.AutoAppointmentDialogEnabled ) ),
				new ActionStateMapping( UltraMonthViewSingleAction.ExitEditModeAndSaveChanges, 0L, (long)UltraMonthViewSingleState.ActivityInEditMode ),
				new ActionStateMapping( UltraMonthViewSingleAction.AddNewAppointment, (long)UltraMonthViewSingleState.ActivityInEditMode, (long)( UltraMonthViewSingleState.Day | UltraMonthViewSingleState.NoSelectedActivities ) ),
				new ActionStateMapping( UltraMonthViewSingleAction.RemoveSelectedActivities, (long)( UltraMonthViewSingleState.ActivityInEditMode | UltraMonthViewSingleState.PivotItemIsDay ), (long)UltraMonthViewSingleState.PivotItemIsActivity )
			};

			// The array becomes the action-state collection returned to the base, which calls this
			// protected override.
			return new ActionStateMappingsCollection( stateMappings );
		}

		#endregion // CreateActionStateMappingsCollection

		#region KeyActionMappingEnumerator

		/// <summary>
		/// Type safe enumerator of the KeyActionMappings collection.
		/// </summary>
		public class KeyActionMappingEnumerator : DisposableObjectEnumeratorBase
		{
			/// <summary>
			/// Constructs an instance of KeyActionMappingEnumerator
			/// </summary>
			/// <param name="mappings">The collection to enumerate.</param>
			public KeyActionMappingEnumerator( KeyActionMappings mappings ) : base( mappings )
			{
			}

			/// <summary>
			/// Returns the current mapping.
			/// </summary>
			public KeyActionMapping Current
			{
				// Hides the untyped Current of the base enumerator with a strongly typed property
				// of the same name.
				get
				{
					// The cast to IEnumerator reaches the interface Current implemented by the
					// base. Writing this.Current instead would resolve to this property and
					// recurse forever.
					return (KeyActionMapping)((IEnumerator)this).Current;
				}
			}
		}

		#endregion // KeyActionMappingEnumerator
	}
}
