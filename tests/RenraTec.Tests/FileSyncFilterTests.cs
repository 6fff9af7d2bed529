/*
 * Checks IFileSyncFileFilter_Manager.FileExcludedFromSync using Fake filters that answer only the
 * pattern, type and priority getters. Among matching filters the higher priority decides: the Rx
 * Files exclude (10) beats the catch-all include (0). Other files fall to the include, and with
 * only the exclude filter present, a file it does not match still counts as excluded.
 */
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using Xunit;

namespace RenraTec.Tests
{
    public class FileSyncFilterTests
    {
        private static IFileSyncFileFilter Filter(string filter, string type, long priority)
        {
            return Fake<IFileSyncFileFilter>.Of((method, args) => method.Name switch
            {
                "get_Filter" => filter,
                "get_FilterType" => type,
                "get_FilterPriority" => priority,
                _ => null
            });
        }

        [Fact]
        public void TheMatchingFilterOfHighestPriorityDecidesAndUnmatchedFilesStayOut()
        {
            var filters = new List<IFileSyncFileFilter>()
            {
                Filter("**CropPro Rx Files**", "Exclude", 10),
                Filter("**", "Include", 0),
            };

            Assert.True(IFileSyncFileFilter_Manager.FileExcludedFromSync(filters, new FilePathApp(@"North\CropPro Rx Files\rx.shp")));
            Assert.False(IFileSyncFileFilter_Manager.FileExcludedFromSync(filters, new FilePathApp(@"North\Soil\tests.csv")));
            Assert.True(IFileSyncFileFilter_Manager.FileExcludedFromSync(filters.GetRange(0, 1), new FilePathApp(@"North\Soil\tests.csv")));
        }
    }
}
