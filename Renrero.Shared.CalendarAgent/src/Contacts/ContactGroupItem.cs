/*
 * A groups-bar entry for one contact. It keeps the Contact in the base class's ItemData and shows
 * the contact's ToString text as its label. After building its controls, the constructor shows
 * image 1 from the embedded image list for imported contacts and image 0 for all others.
 * UpdateItem refreshes the label from the current contact, and UpdateContact replaces the contact;
 * both repaint and log any exception as a warning instead of throwing it.
 */
namespace Renrero.Shared.CalendarAgent.Contacts
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Renrero.Shared.Diagnostics;
	using Renrero.Shared.GroupsBar;
	using Renrero.Shared.CalendarBeans.Contacts;

	/// <summary>
	/// Summary description for ContactGroupItem.
	/// </summary>
	public class ContactGroupItem : GroupsBarGroupItem
	{
		private System.Windows.Forms.ImageList contactImageList;
		private System.Windows.Forms.PictureBox contactPicture;

		/// <summary>
		/// The contact for this Group item.
		/// </summary>
		public Contact Contact
		{
			get
			{
				// A direct cast, so an ItemData that is not a Contact throws InvalidCastException.
				return (Contact)ItemData;
			}
			set
			{
				ItemData=value;
				// The label follows the contact's ToString, so a null value fails here after
				// ItemData has already been replaced.
				LabelName=value.ToString();
			}
		} 

		/// <summary>
		/// Updates the item to reflect any changes since last shown.
		/// </summary>
		public void UpdateItem()
		{
			try
			{
				LabelName=Contact.ToString();
				Invalidate();
			}
			catch(Exception e)
			{
				Log.WriteLine(LogLevel.Warn, "Error Updating  ContactGroupItem, error is " + e.Message );
			}
		}

		/// <summary>
		/// Updates the contact to reflect some alteration in the Contact
		/// </summary>
		/// <param name="update"></param>
		public void UpdateContact(Contact update)
		{
			try
			{
				Contact=update;
				Invalidate();
			}
			catch(Exception e)
			{
				Log.WriteLine(LogLevel.Warn, "Error Updating Contact in ContactGroupItem, contact is " + update.ToString() + " error is " + e.Message );
			}
		}

		public ContactGroupItem(Contact _contact) : base(_contact)
 		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Runs after InitializeComponent because that is where the image list is loaded from
			// resources.
			if(this.Contact is ImportedContact)
				this.contactPicture.Image = this.contactImageList.Images[1];
			else
				this.contactPicture.Image = this.contactImageList.Images[0];
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContactGroupItem));
			this.contactImageList = new System.Windows.Forms.ImageList(this.components);
			this.contactPicture = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// contactImageList
			// 
			this.contactImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.contactImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("contactImageList.ImageStream")));
			this.contactImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// contactPicture
			// 
			this.contactPicture.Image = ((System.Drawing.Image)(resources.GetObject("contactPicture.Image")));
			this.contactPicture.Location = new System.Drawing.Point(0, 0);
			this.contactPicture.Name = "contactPicture";
			this.contactPicture.Size = new System.Drawing.Size(15, 15);
			this.contactPicture.TabIndex = 4;
			this.contactPicture.TabStop = false;
			// 
			// ContactGroupItem
			// 
			this.Controls.Add(this.contactPicture);
			this.Name = "ContactGroupItem";
			this.Controls.SetChildIndex(this.contactPicture, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
