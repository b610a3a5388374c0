/*
 * Contract for an asynchronous layer that turns a request string into a string result and starts
 * or stops a TCP server.
 */
using System.Threading.Tasks;
using Sockets.Plugin;
using MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroResponse;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
{
	public interface IDAL
	{
		Task<string> ProcessTransactionAsync(string request, PluginLogger pluginLogger);
		Task StartTcpServerAsync(PluginLogger pluginLogger);
		Task StopTcpServerAsync();
	}
}
