/*
 * Represents one named, typed value that a TurboDB statement binds. Every constructor goes through
 * Initialize, which sets the fields all overloads share. Size, precision and scale are set only by
 * the overloads that take them and stay 0 otherwise. The type is stored once as a TurboDBType, and
 * the DbType property translates it to and from System.Data.DbType on each access.
 * GetValueAsString produces the string form that TurboDBCommand.Execute hands to TdbStmtSetParam.
 * The nested converter lets a designer serialize a parameter as a call to the ten-argument
 * constructor.
 */
namespace FenviRia.TurboDB
{
	using System;
	using System.Data;
	using System.Reflection;
	using System.ComponentModel;

	/// <summary>
	/// TurboDB specific implementation of the <see cref="IDbDataParameter"/> interface.
	/// </summary>
	/// <remarks>
	/// Die <see cref="TurboDBParameter"/> ist eine spezielle Implementierung des <see cref="IDbDataParameter"/>-Interface.
	/// </remarks>
	[TypeConverter(typeof(TurboDBParameter.TdbParameterConverter))]
	[LicenseProviderAttribute(typeof(TurboDBLicenseProvider))]
	public sealed class TurboDBParameter : MarshalByRefObject, IDbDataParameter, ICloneable
	{
		/// <summary>
		/// TurboDBParameterCollection.IndexOf matches on this with ==, so lookups are
		/// case-sensitive. The command also passes it unchanged to TdbStmtSetParam as the parameter
		/// name.
		/// </summary>
		private string		parameterName;
		/// <summary>
		/// This is the only stored type: both TurboDBType and DbType read and write this field.
		/// </summary>
		private TurboDBType type;
		private ParameterDirection direction;
		private bool isNullable;
		private int offset;
		private byte precision;
		private byte scale;
		private int size;
		private string sourceColumn;
		private DataRowVersion dataRowVersion;
		/// <summary>
		/// Initialize always overwrites this initializer. Most constructors pass "", so a parameter
		/// created without a value holds an empty string rather than null.
		/// </summary>
		private Object parameterValue = null;

		/// <summary>
		/// Sets only the fields common to all constructors. Size, precision, scale and offset are
		/// left for the calling overload or keep their default 0.
		/// </summary>
		private void Initialize(string parameterName, TurboDBType dbType,
			ParameterDirection direction, bool isNullable,
			string sourceColumn, DataRowVersion dataRowVersion, object parameterValue)
		{
			this.parameterName = parameterName;
			this.type = dbType;
			this.direction = direction;
			this.isNullable = isNullable;
			this.sourceColumn = sourceColumn;
			this.dataRowVersion = dataRowVersion;
			this.parameterValue = parameterValue;
		}

		public TurboDBParameter()
		{
			// Every parameter made this way is named "New Parameter". If several are added
			// unchanged, a lookup by name finds only the first.
			Initialize("New Parameter", TurboDBType.String, ParameterDirection.Input,
				false, "", DataRowVersion.Default, "");
		}

		public TurboDBParameter(object value)
		{
			Initialize("New Parameter", TurboDBType.String, ParameterDirection.Input,
				false, "", DataRowVersion.Default, value);
		}

		public TurboDBParameter(string parameterName, object value)
		{
			Initialize(parameterName, TurboDBType.String, ParameterDirection.Input,
				false, "", DataRowVersion.Default, value);
		}
		public TurboDBParameter(string parameterName, TurboDBType dbType)
		{
			Initialize(parameterName, dbType, ParameterDirection.Input,
				false, "", DataRowVersion.Default, "");
		}
		public TurboDBParameter(string parameterName, TurboDBType dbType, int size)
		{
			Initialize(parameterName, dbType, ParameterDirection.Input,
				false, "", DataRowVersion.Default, "");
			this.size = size;
		}
		public TurboDBParameter(string parameterName, TurboDBType dbType,
			int size, string sourceColumn)
		{
			Initialize(parameterName, dbType, ParameterDirection.Input,
				false, sourceColumn, DataRowVersion.Default, "");
			this.size = size;
		}
		public TurboDBParameter(string parameterName, TurboDBType dbType,
			int size, ParameterDirection direction, bool isNullable, byte precision, byte scale,
			string sourceColumn, DataRowVersion sourceVersion, object value)
		{
			Initialize(parameterName, dbType, direction,
				isNullable, sourceColumn, sourceVersion, value);
			this.size = size;
			this.precision = precision;
			this.scale = scale;
		}
		/// <summary>
		/// String, Memo, Enum, Link, Relation and any unlisted value all map to AnsiString, so
		/// DbType cannot tell these TurboDB types apart.
		/// </summary>
		System.Data.DbType TurboDBTypeToDbType(TurboDBType turboDBType)
		{
			switch (turboDBType) {
			case TurboDBType.String:
				return System.Data.DbType.AnsiString;
			case TurboDBType.SmallInt:
				return System.Data.DbType.Int16;
			case TurboDBType.Float:
				return System.Data.DbType.Double;
			case TurboDBType.Byte:
				return System.Data.DbType.Byte;
			case TurboDBType.Boolean:
				return System.Data.DbType.Boolean;
			case TurboDBType.Date:
				return System.Data.DbType.Date;
			case TurboDBType.Memo:
				return System.Data.DbType.AnsiString;
			case TurboDBType.Enum:
				return System.Data.DbType.AnsiString;
			case TurboDBType.AutoInc:
				return System.Data.DbType.Int32;
			case TurboDBType.Link:
				return System.Data.DbType.AnsiString;
			case TurboDBType.Blob:
				return System.Data.DbType.Binary;
			case TurboDBType.Relation:
				return System.Data.DbType.AnsiString;
			case TurboDBType.Time:
				return System.Data.DbType.Time;
			case TurboDBType.Integer:
				return System.Data.DbType.Int32;
			case TurboDBType.DateTime:
				return System.Data.DbType.DateTime;
			default:
				return System.Data.DbType.AnsiString;
			}
		}
		/// <summary>
		/// Maps several .NET types onto one TurboDB type. Int64, UInt64, Single, Decimal, Currency,
		/// Double and VarNumeric all become Float. Unsigned types map to the signed type of the
		/// same width, and anything unlisted becomes String.
		/// </summary>
		TurboDBType DbTypeToTurboDBType(System.Data.DbType dbType)
		{
			switch(dbType){
			case System.Data.DbType.Binary:
				return TurboDBType.Blob;
			case System.Data.DbType.AnsiString:
				return TurboDBType.String;
			case System.Data.DbType.Boolean:
				return TurboDBType.Boolean;
			case System.Data.DbType.Byte:
				return TurboDBType.Byte;
					
			case System.Data.DbType.Currency:
				return TurboDBType.Float;
			case System.Data.DbType.Date:
				return TurboDBType.Date;
			case System.Data.DbType.DateTime:
				return TurboDBType.DateTime;
			case System.Data.DbType.Decimal:
				return TurboDBType.Float;
			case System.Data.DbType.Double:
				return TurboDBType.Float;
			
			case System.Data.DbType.Guid:
				return TurboDBType.String;
			case System.Data.DbType.Int16:
				return TurboDBType.SmallInt;
			case System.Data.DbType.Int32:
				return TurboDBType.Integer;
			case System.Data.DbType.Int64:
				return TurboDBType.Float;
			case System.Data.DbType.Object:
				return TurboDBType.String;

			case System.Data.DbType.SByte:
				return TurboDBType.Byte;
			case System.Data.DbType.Single:
				return TurboDBType.Float;
			case System.Data.DbType.String:
				return TurboDBType.String;
			case System.Data.DbType.Time:
				return TurboDBType.Time;
			case System.Data.DbType.UInt16:
				return TurboDBType.SmallInt;

			case System.Data.DbType.UInt32:
				return TurboDBType.Integer;
			case System.Data.DbType.UInt64:
				return TurboDBType.Float;
			case System.Data.DbType.VarNumeric:
				return TurboDBType.Float;
			
			default:
				return TurboDBType.String;
			}
		}

		/// <summary>
		/// Native TurboDB Type of the parameter
		/// </summary>
		/// <remarks>
		/// Der native TurboDB-Typ der Variablen
		/// </remarks>
		[Category("Data")]
		public TurboDBType TurboDBType {
			set{ type = value;					}
			get{ return type ;				}
		}

		/// <summary>
		/// The .NET database type of the parameter
		/// </summary>
		/// <remarks>
		/// Der .NET-Datenbanktyp der Variablen
		/// </remarks>
		[Category("Data")]
		public System.Data.DbType DbType
		{
			// The setter is lossy because only the TurboDBType is kept. For example, setting
			// DbType to Int64 stores Float, and reading DbType afterwards returns Double.
			// Likewise, Guid is stored as String and reads back as AnsiString.
			set{ type = DbTypeToTurboDBType(value);	}
			get{
				return TurboDBTypeToDbType (type);
			}
		}

		/// <summary>
		/// The direction of the parameter
		/// </summary>
		/// <remarks>
		/// Die Kopierrichtung der Variablen (In/Aus)
		/// </remarks>
		[Category("Data")]
		public ParameterDirection Direction
		{
			set { direction = value;	}
			get { return direction ;	}
		}
		/// <summary>
		/// Indicates if the parameter can contain null values
		/// </summary>
		/// <remarks>
		/// Kennzeichnung, ob die Variable NULL sein kann
		/// </remarks>
		[Category("Data")]
		public bool IsNullable
		{
			// There is no setter, so this changes only through the ten-argument constructor; every
			// other constructor leaves it false.
			get{ return isNullable ;	}
		}

		/// <summary>
		/// Name of the parameter
		/// </summary>
		/// <remarks>
		/// Name der Variablen
		/// </remarks>
		[Category("Misc")]
		public string ParameterName
		{
			set{ parameterName = value	;	}
			get{ return parameterName ;	}
		}

		/// <summary>
		/// Source column for this parameter
		/// </summary>
		/// <remarks>
		/// Quelle der Variablen
		/// </remarks>
		[Category("Data")]
		public string SourceColumn
		{
			set{ sourceColumn = value;	}
			get{ return sourceColumn ;	}
		}

		/// <summary>
		/// Source version of this parameter
		/// </summary>
		/// <remarks>
		/// Quellversion der Variablen
		/// </remarks>
		[Category("Data")]
		public DataRowVersion SourceVersion
		{
			set{ dataRowVersion = value;	}
			get{ return dataRowVersion ;	}
		}

		/// <summary>
		/// Content of the parameter
		/// </summary>
		/// <remarks>
		/// Inhalt der Variablen
		/// </remarks>
		[Category("Data"),
		TypeConverter(typeof(System.ComponentModel.StringConverter))]
		public object Value
		{
			set{ parameterValue = value;	}
			get{ return parameterValue ;	}
		}

		/// <summary>
		/// Returns a cloned <see cref="TurboDBParameter"/> with the same contents.
		/// </summary>
		/// <returns>
		/// Die gecloneten Daten der Variablen.
		/// </returns>
		public object Clone()
		{
			// Goes through the full constructor so size, precision and scale carry over. The value
			// object itself is shared by reference between original and copy.
			return new TurboDBParameter(parameterName, type, size, direction,
				isNullable, precision, scale, sourceColumn, dataRowVersion, parameterValue);
		}

		/// <summary>
		/// Returns the content of the <see cref="TurboDBParameter.ParameterName"/>.
		/// </summary>
		/// <returns>
		/// Parametername
		/// </returns>
		public override string ToString()
		{
			return parameterName;
		}

		[Browsable(false)]
		public int Offset {
			get{ return offset ;}
			set{ offset = value ;}
		}
		
		[Category("Data")]
		public byte Precision {
			get{ return precision ;}
			set{ precision = value ;}
		}

		[Category("Data")]
		public byte Scale {
			get{ return scale ;}
			set{ scale = value ;}
		}

		[Category("Data")]
		public int Size {
			get{ return size;}
			set{ size = value;}
		}

		/// <summary>
		/// Returns the content of the parameter as a evaluable string.
		/// </summary>
		/// <returns>
		/// Der Parameterinhalt als evaluierbarer String.
		/// </returns>
		public string GetValueAsString()
		{
			// The conversion depends on both the value and the current TurboDBType. The command
			// calls this for every parameter before execution and passes twice the string's length
			// as the byte length, which is two bytes per UTF-16 character.
			return TurboDBEngine.ObjectToTurboDBString( this.parameterValue, this.TurboDBType );
		}
		
		#region Implements Optional TypeConverter

		/// <summary>
		/// Applied to TurboDBParameter through the TypeConverter attribute, so a designer can turn
		/// a parameter into constructor code.
		/// </summary>
		internal class TdbParameterConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				// Answering true for InstanceDescriptor is what makes the designer call ConvertTo
				// below; all other targets defer to the base converter.
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				{
					return true; 
				}
				return base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(
				ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
				object value, Type destinationType)
			{
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				{
					// These types must match the constructor's signature exactly in number, order
					// and type, otherwise GetConstructor returns null.
					ConstructorInfo ci = typeof(TurboDBParameter).GetConstructor
						(new Type[]{typeof(string), typeof(TurboDBType), typeof(int),
							typeof(System.Data.ParameterDirection),
							typeof(bool), typeof(byte), typeof(byte), typeof(string), typeof(System.Data.DataRowVersion),
							typeof(object)
					});
					TurboDBParameter p = (TurboDBParameter)value ;
					// The values are listed in the same order as the constructor's parameters, so
					// the generated call rebuilds an equal parameter.
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[]{
						p.ParameterName, p.TurboDBType, p.Size,
						p.Direction, p.IsNullable, p.Precision, p.Scale,
						p.SourceColumn, p.SourceVersion, p.Value});
				}
				// Any destination other than InstanceDescriptor gets the default TypeConverter
				// behaviour.
				return base.ConvertTo(context, culture, value, destinationType);
			} //end convertto
		} //end TdbParameterConverter
		#endregion
	}
}
