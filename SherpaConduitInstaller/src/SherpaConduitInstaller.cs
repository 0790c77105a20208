/*
 * Runs the conduit installation with the command-line arguments and logs any exception's message
 * as an error instead of letting it escape.
 */
using System;
using Renrero.Synchronize;

namespace SherpaConduitInstaller
{
  public class SherpaConduitInstaller
  {
    public SherpaConduitInstaller()
    {
    }

    [STAThread]
    static void Main(string[] args)
    {
      try
      {
        new InstallConduit().Install(args);
      }
      catch (Exception e)
      {
        // The exception is swallowed here, so the process exits normally and only the message, not
        // the stack trace, is logged.
        Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.Error, " Error Installing Calendar Conduit " + e.Message);
      }
    } // main

  }// SherpconduitInstaller
}
