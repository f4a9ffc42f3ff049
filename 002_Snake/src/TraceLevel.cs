using System;

/// <summary>
/// Trace levels numbered implicitly, Verbose 0 up to Info 4.
/// </summary>
public enum TraceLevel {
	Verbose,//Editor环境中输出详细日志
	Exception,
	Error,
	Warning,
	Info
}
