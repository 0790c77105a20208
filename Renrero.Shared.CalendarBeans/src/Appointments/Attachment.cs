using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Renrero.Synchronize;
using Renrero.Shared.CalendarBeans.DAO; 
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;


namespace Renrero.Shared.CalendarBeans.Appointments
{
	#region Attachment
	/// <summary>
	/// Represents a single Attachment that is part of an Appointment.
	/// </summary>
	public class Attachment
	{
		private string		hash ;
		private DateTime	modifiedDate ;
		private Uri			file ;
		private Guid		id;						// UID

		/// <summary>
		/// Check to see if the modified date has changed
		/// </summary>
		/// <returns>true - if the local file was modified after the stored date</returns>
		public bool IsModifiedDate
		{
			// A URL attachment always reports unmodified.
			get {	
				// local file
				if( File.IsFile ) {
					// True only when the stored date is earlier than the file's current write
					// time. An equal or later stored date gives false.
					if( ModifiedDate.CompareTo( GetModifiedDate( File ) ) < 0 ) {
						return true;
					} else {
						return false;
					}
				} else {
					// is a URL
					Log.WriteLine( LogLevel.WARN, " Attachment is not a local file ");
					return false;
				}
			}
		}

		/// <summary>
		/// get, set modified date
		/// </summary>
		/// <returns>Modified Date</returns>
		public DateTime ModifiedDate
		{
			get { return modifiedDate; }
			set { modifiedDate = value; }
		}

		/// <summary>
		/// Check to see if the file has changed
		/// </summary>
		public bool IsModifiedFile
		{
			get {	
				// The file is re-read and re-hashed on every get, so this costs a full file read
				// each time.
				if( GenerateHash() != Hash ) {
					return true;
				} else {
					return false;
				}
			}
		}

		/// <summary>
		/// File's Hash - used to compare files
		/// </summary>
		public string Hash
		{
			get { return hash; }
			set {
				// Both records are marked for sync only when the value really changes. Assigning
				// the same hash leaves the flags as they are.
				if( hash != value ){
					hash = value;
					// reset both flags to get away from old dirty value
					dirty.Database = true;
					dirty.Web = true;
				}
			}
		}

		public Uri File
		{
			get { return file; }				
		}

		public string FilepathHash
		{
			get {	
				MD5 md5Hasher = new MD5CryptoServiceProvider();
				// This hashes the path string, not the file contents. Base64 of the 16 MD5 bytes
				// is 24 characters.
				byte[] hashBytes = md5Hasher.ComputeHash( StringToByteArray( File.LocalPath ) );
				return Base64EncodeHash( hashBytes ); 
			}
		}

		/// <returns>File's filename</returns>
		public string FileName
		{
			get {	
				// For C:\docs\a.txt the last backslash is at 7, giving a.txt; a web address's path, like
				// /a.txt, ends at its last slash.
				int i = file.LocalPath.LastIndexOfAny( new char[] { '\\', '/' } );
				return file.LocalPath.Substring( i+1, file.LocalPath.Length - (i+1) );
			}
		}

		public Guid ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <returns>true - if DB record is not up to date</returns>
		public Boolean Database
		{
			get { return dirty.Database; }
			set { dirty.Database = value; }
		}

		/// <returns>Whether all record are out of date</returns>
		public Boolean All
		{
			get { return dirty.All; }
			set { dirty.All = value; }
		}

		/// <returns>true - if web record is not up to date</returns>
		public Boolean Web
		{
			get { return dirty.Web; }
			set { dirty.Web = value; }
		}		

		private SynchroniseRequired dirty = new SynchroniseRequired() ;

		/// <summary>
		/// Create new Attachment from Uri passed along
		/// </summary>
		/// <param name="_file">File to be made into an Attachment</param>
		public Attachment ( Uri _file )
		{
			id = Guid.Empty;
			
			this.file			= _file ;
			this.hash			= "" ;
			this.Database		= true ;
			this.Web			= true ;
			this.ModifiedDate	= GetModifiedDate( this.file ) ;
			// The hash field was just set to "", so this assignment goes through the setter with a
			// differing value and marks both records. A null result from GenerateHash also differs
			// from "".
			this.Hash			= this.GenerateHash() ;
		}

		/// <summary>
		/// Loads Attachment from a DataRow
		/// </summary>
		/// <param name="row">Row to use in order to create the new Attachment</param>
		public Attachment( DataRow row )
		{
			// The id is read outside the try, so a bad atchid throws out of the constructor.
			// Errors on file or modified are only logged, leaving file unset or ModifiedDate at
			// DateTime.MinValue.
			id = (Guid) row["atchid"];
			
			this.All = false ;
			try {				
				this.file = new Uri( (string) row["file"]) ;

				// if DataType is DateTime, return value, else return DateTime.MinValue
				if( row["modified"] is DateTime ) {
					this.ModifiedDate = (DateTime) row["modified"];
				}			
			}catch( Exception ex ){
				Log.WriteLine( LogLevel.ERROR, " error loading Attachment form database. Error is " + ex.Message );
			}
			// This writes the field directly, bypassing the Hash setter, so loading a row does not
			// mark it for sync.
			this.hash = (string) row["hash"] ;
		}

		/// <summary>
		/// Call this to set the Hash property to what the local file hash is
		/// </summary>
		public void SetHash()
		{
			this.Hash = this.GenerateHash();
		}

		/// <summary>
		/// Call this to set the ModifiedDate property to what the local file's is
		/// </summary>
		public void SetModifiedDate()
		{
			this.ModifiedDate = GetModifiedDate( this.File );
		}

		/// <summary>
		/// Return the LastWriteTime of the passed file
		/// </summary>
		/// <param name="f">file to check</param>
		/// <returns>DateTime of file's last modification</returns>
		private DateTime GetModifiedDate( Uri f )
		{
			if( f.IsFile ) {
				// Milliseconds are dropped so a date stored and read back compares equal to the
				// file's time, e.g. 10:15:30.750 becomes 10:15:30.000.
				DateTime d = System.IO.File.GetLastWriteTime( f.LocalPath );
				// leave out Milliseconds
				DateTime dReturn = new DateTime( d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, 0 );

				return dReturn ;
			} else {
				// is a URL
				Log.WriteLine( LogLevel.WARN, " Attachment is not a local file " );
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Takes a string and converts it into a byte[] representation
		/// </summary>
		/// <param name="s">string to convert into a byte list</param>
		/// <returns>byte array of parameter string</returns>
		private byte[] StringToByteArray( string s ) 
		{
			byte[] b = new byte[s.Length];
			for( int i = 0 ; i < s.Length ; i++) {
				b[i] = (byte) s[i];
			}

			return b;
		}

		/// <summary>
		/// Takes a bytes converts it into a string 
		/// </summary>
		private string HashToString( byte [] b ) 
		{
			string s = "";
			for( int i = 0 ; i < b.Length ; i++) {
				// "X" does not pad, so byte 0x0A becomes "A" and the string length varies. Stored
				// hashes must have been built the same way to compare equal.
				s += b[i].ToString( "X" );
			}

			return s;
		}

		/// <summary>
		/// Performs the base64 encoding on the hash
		/// </summary>
		/// <param name="b">Hash to encode with base64 encoding</param>
		/// <returns>base64 encoded hash</returns>
		private string Base64EncodeHash( byte[] b) 
		{
			return Convert.ToBase64String( b );
		}


		private string GenerateHash() {
			try {
				FileStream fStream = new FileStream( this.file.LocalPath, FileMode.Open, FileAccess.Read );

				byte[ ] byteArray = new byte[fStream.Length];

				fStream.Read(byteArray, 0, (int) fStream.Length);
				fStream.Close();
			
				MD5 md5Hasher = new MD5CryptoServiceProvider();
				byte[] hashBytes = md5Hasher.ComputeHash( byteArray );

				string s = "";
				s = HashToString( hashBytes );

				return s;
			}
			catch(Exception)
			{
				// Any open or read failure gives null. Null never equals a stored non-null hash,
				// so IsModifiedFile then reports true.
				return null;
			}
		}	
		
		/// <returns>an 'ATTACH' property in RFC2445 iCal format</returns>
		public string ToICal()
		{			
			StringBuilder sb = new StringBuilder();
			ToICal( sb );

			return sb.ToString();
		}
		/// <summary>
		/// Append an 'ATTACH' property in RFC2445 iCal format
		/// </summary>
		/// <param name="iCal">StringBuilder ref to append to</param>
		public void ToICal( StringBuilder iCal )
		{	
			// The line ends in CRLF, as iCalendar content lines require. The name is a format
			// argument, so a brace in it is written as it is.
			iCal.AppendFormat( "ATTACH:{0}\r\n", Constants.BaseUrl + @"\attachments\" + FileName );
		}

		public bool Update()
		{
			return false;
		}

		public void Load()
		{
		}
		public void Save()
		{
		}
	}
	#endregion

	#region AttachmentException
	/// <summary>
	/// Attachment exception handling
	/// </summary>
	public class AttachmentException : Exception
	{
		public AttachmentException( string _message ) : base( _message )
		{
		}
	}
	#endregion
}
