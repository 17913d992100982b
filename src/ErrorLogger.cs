/*
 * Collects the message of each MSBuild error raised after Initialize into a list exposed by
 * Errors, which returns the live list itself rather than a copy; only errors are subscribed, so
 * warnings and messages are ignored.
 */
using System.Collections.Generic;
using Microsoft.Build.Framework;

class ErrorLogger : ILogger
{

    private List<string> errors = new List<string>();
    public List<string> Errors
    {
        get
        {
            return errors;
        }
    }

    public void Initialize(IEventSource eventSource)
    {
        // A null event source leaves the logger unsubscribed, so Errors stays empty.
        if (null != eventSource)
        {
            eventSource.ErrorRaised +=
                new BuildErrorEventHandler(ErrorRaised);
        }
    }

    public void Shutdown()
    {
        return;
    }

    void ErrorRaised(object sender, BuildErrorEventArgs e)
    {
        errors.Add(e.Message);
    }

    private string parameters;

    string ILogger.Parameters
    {
        get
        {
            return parameters;
        }
        set
        {
            parameters = value;
        }
    }

    private LoggerVerbosity verbosity = LoggerVerbosity.Normal;

    LoggerVerbosity ILogger.Verbosity
    {
        get
        {
            return verbosity;

        }
        set
        {
            verbosity = value;
        }
    }
}
