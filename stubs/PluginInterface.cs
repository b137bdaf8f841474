// Stand-in for the host's ZalsaZa.PluginInterface assembly: the plug-in base class and its
// attributes, with only the members that the plug-in calls. The host that loads plug-ins is not here.
using System;
using System.Threading.Tasks;

namespace ZalsaZa.PluginInterface
{
	public enum PluginResult
	{
		Success
	}

	public class PluginInitParameters
	{
	}

	public class PluginMetadata
	{
		public string DisplayName { get; set; }
	}

	public abstract class BasePlugin : IDisposable
	{
		public PluginMetadata Metadata { get; } = new PluginMetadata();

		public abstract void Dispose();

		public abstract Task<PluginResult> ExecuteAsync(object parameter);

		public virtual Task<PluginResult> InitAsync(PluginInitParameters parameters)
		{
			return Task.FromResult(PluginResult.Success);
		}

		public virtual string SetupCaption()
		{
			return Metadata.DisplayName;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class OrderAttribute : Attribute
	{
		public OrderAttribute(int order)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PluginVersionAttribute : Attribute
	{
		public PluginVersionAttribute(string version)
		{
		}
	}
}
