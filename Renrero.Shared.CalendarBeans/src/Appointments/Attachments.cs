using System;
using System.Collections;

using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Synchronize;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	/// <summary>
	/// Attachments Class - a collection of Attachments
	/// </summary>
	public class Attachments : IEnumerable, IDirty
	{
		private SynchroniseRequired dirty ;
		#region IDirty members
		public Boolean Web
		{
			get {
				foreach( Attachment attach in attachments ) {
					// The collection's own flag is only checked inside the loop, so an empty
					// collection always reports false.
					if( dirty.Web || attach.Web ) {
						return true;
					}
				}

				return false;
			}
			set {
				foreach( Attachment attach in attachments ) {
					attach.Web = value;
				}
				dirty.Web = value;
			}
		}

		public Boolean Database
		{
			get {
				foreach( Attachment attach in attachments ) {
					if( dirty.Database || attach.Database ) {
						return true;
					}
				}
				return false;
			}
			set {
				foreach( Attachment attach in attachments ) {
					attach.Database = value;
				}
				// This setter also updates the collection's own flag, as do the Web and All setters.
				dirty.Database = value;
			}
		}

		public bool All
		{
			get {
				if( dirty.All ) {
					return true;
				}
				foreach( Attachment attach in attachments ) {
					if( attach.All ) {
						return true;
					}
				}
				return false;
			}
			set {
				foreach( Attachment attach in attachments ) {
					attach.All = value;
				}
				dirty.All = value;
			}
		}
		#endregion

		private ArrayList attachments ;

		/// <summary>
		/// Constructor for Attachments collection class
		/// </summary>
		public Attachments()
		{
			dirty = new SynchroniseRequired() ;
			attachments = new ArrayList() ;
		}

		#region Public Methods

		/// <summary>
		/// Add an Attacment to the Collection
		/// </summary>
		/// <param name="attachment">Attachment to be added</param>
		/// <returns>Index number where this Attachment was added</returns>
		public int Add( Attachment attachment )
		{
			// Adding marks only the database as needing sync. The web flag is left unchanged.
			dirty.Database = true;
			return attachments.Add( attachment ) ;
		}

		public void RemoveAll()
		{
			foreach( Attachment attach in attachments ) {
				// Each attachment is deleted through the DAO before the list is cleared, so the
				// deletes still see every member.
				CalendarDAO.Instance.Delete( attach );
			}

			attachments.Clear() ;
			dirty.All = true ;
		}

		public void Remove( Attachment attach ) 
		{
			CalendarDAO.Instance.Delete( attach );
		
			// The DAO delete runs even if the attachment is not in this collection.
			// ArrayList.Remove ignores a missing item.
			attachments.Remove( attach ) ;
			dirty.All = true;
		}

		public int Count
		{
			get { return attachments.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return attachments.GetEnumerator();
		}

		#endregion
	}
}
