/*
 * Declares severity levels for log entries, ordered from info and success up to warning and error.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TaldaTix.Tools.MCPConnector.Models;

namespace TaldaTix.Tools.MCPConnector.Views
{
	/// <summary>
	/// Log level enumeration
	/// </summary>
	public enum LogLevel
	{
		Info,
		Success,
		Warning,
		Error
	}
}
