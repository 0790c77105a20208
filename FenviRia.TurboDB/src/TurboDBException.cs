/*
 * Exception that carries an engine result code. Constructors that take a session handle build
 * their message through TurboDBEngine.BuildErrorMessage and store the code, which ErrorCode
 * exposes; without a code it stays 0.
 */
using System;

namespace FenviRia.TurboDB
{
	public class TurboDBException : System.ApplicationException
	{
		private Int16 errorCode;
	
		public TurboDBException() : base()
		{
		}

		public TurboDBException(String message) : base(message)
		{
			errorCode = 0;
		}

		public TurboDBException(Int16 sessHdl, String context, Int16 tdbResult) : base(TurboDBEngine.BuildErrorMessage(sessHdl, context, tdbResult))
		{
			errorCode = tdbResult;
		}

		public TurboDBException(Int16 sessHdl, Int16 stmtHdl, String context, Int16 tdbResult) : base(TurboDBEngine.BuildErrorMessage(sessHdl, stmtHdl, context, tdbResult))
		{
			errorCode = tdbResult;
		}

		public TurboDBException(Int16 sessHdl, String context, Int16 tdbResult, System.Exception inner) : base(TurboDBEngine.BuildErrorMessage(sessHdl, context, tdbResult), inner)
		{
			errorCode = tdbResult;
		}

		public Int16 ErrorCode
		{
			get
			{
				return errorCode;
			}
		}
	}
}
