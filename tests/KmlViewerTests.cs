/*
 * Checks that KmlViewer's InitAsync succeeds and leaves the expected caption in its metadata.
 */
using System.Threading.Tasks;
using Xunit;
using ZalsaZa.PluginInterface;

namespace JalsaNix.Plugins.Tests
{
	public class KmlViewerTests
	{
		[Fact]
		public async Task InitAsync_SetsTheLocalizedCaption()
		{
			var plugin = new KmlViewer();

			Assert.Equal(PluginResult.Success, await plugin.InitAsync(new PluginInitParameters()));
			Assert.Equal("Local Flights Viewer", plugin.Metadata.DisplayName);
		}
	}
}
