/*
 * Keeps the adapter's four commands in TurboDBCommand fields. The typed properties and the
 * IDbDataAdapter members read and write the same fields, so a command set through one is seen
 * through the other. The base adapter's row-updating notifications are passed on to the handlers
 * of this class's own RowUpdating event.
 */
namespace FenviRia.TurboDB
{
	using System.Data;
	using System.Data.Common;

	/// <summary>
	/// TurboDB specific data adapter: fills tables through its select command and raises RowUpdating
	/// before each row is written back, where a <see cref="TurboDBCommandBuilder"/> supplies the commands.
	/// </summary>
	public sealed class TurboDBDataAdapter : DbDataAdapter, IDbDataAdapter
	{
		private TurboDBCommand selectCommand;
		private TurboDBCommand insertCommand;
		private TurboDBCommand updateCommand;
		private TurboDBCommand deleteCommand;

		public event TurboDBRowUpdatingEventHandler RowUpdating;

		public TurboDBDataAdapter(TurboDBCommand selectCommand)
		{
			this.selectCommand = selectCommand;
		}

		public new TurboDBCommand SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = value; }
		}

		public new TurboDBCommand InsertCommand
		{
			get { return insertCommand; }
			set { insertCommand = value; }
		}

		public new TurboDBCommand UpdateCommand
		{
			get { return updateCommand; }
			set { updateCommand = value; }
		}

		public new TurboDBCommand DeleteCommand
		{
			get { return deleteCommand; }
			set { deleteCommand = value; }
		}

		/// <summary>
		/// Setting a command through the interface casts it, so a command that is not a
		/// TurboDBCommand throws InvalidCastException here rather than later.
		/// </summary>
		IDbCommand IDbDataAdapter.SelectCommand { get { return selectCommand; } set { selectCommand = (TurboDBCommand)value; } }
		IDbCommand IDbDataAdapter.InsertCommand { get { return insertCommand; } set { insertCommand = (TurboDBCommand)value; } }
		IDbCommand IDbDataAdapter.UpdateCommand { get { return updateCommand; } set { updateCommand = (TurboDBCommand)value; } }
		IDbCommand IDbDataAdapter.DeleteCommand { get { return deleteCommand; } set { deleteCommand = (TurboDBCommand)value; } }

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			// Handlers get the base adapter's arguments unchanged; with none attached nothing is
			// raised.
			if (RowUpdating != null)
				RowUpdating(this, value);
		}
	}
}
