using System.IO;
using System.Linq;
using GartaTix.FTU.FunctionGroup;
using GartaTix.MVVM.ViewModel;
using Xunit;

namespace GartaTix.Tests
{
    public class ScreensTests
    {
        [Fact]
        public void StartLoadsSettingsTitleAndGroups()
        {
            using (var machine = new Machine())
            {
                var main = new MainViewModel();

                Assert.Equal("Workstation - jdoe:123456 - jdoe@cyvelia.net (Administrator)", main.Title);
                var advanced = Assert.IsType<AdvancedViewModel>(main.CurrentMainViewModel);
                Assert.Equal(new[] { "Issue Fixes", "Test", "CyveLia", "Applications", "Computer", "Instant Messenger" },
                    advanced.ActionNodes.Select(x => x.Description));
                Assert.All(advanced.ActionNodes.SelectMany(x => x.Actions), x => Assert.True(x.Enabled));
                Assert.True(File.Exists(Path.Combine(machine.CacheDir, "FTU", "FTU_Log.txt")));
            }
        }
    }
}
