using TaldaTix.Controls.Icons;
using Xunit;

namespace TaldaTix.Tests
{
    public class ControlsTests
    {
        [Theory]
        // BsDialog's kinds; their values are the names UpdateNotice gives ("ok", "info", "alert").
        [InlineData(BsIconKind.Check, "BsIconCheck")]
        [InlineData(BsIconKind.Info, "BsIconInfo")]
        [InlineData(BsIconKind.Warn, "BsIconWarn")]
        [InlineData(BsIconKind.Copy, "BsIconCopy")]
        // An alias goes through its icon name; case does not matter for aliases.
        [InlineData("copyName", "BsIconCopy")]
        [InlineData("CLEARHISTORY", "BsIconWarn")]
        [InlineData("search", "BsIconSearch")]
        public void IconKindResolvesToItsGeometryKey(string kind, string key)
        {
            Assert.Equal(key, BsIconKind.GeometryKey(kind));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("no-such-icon")]
        public void UnknownIconKindHasNoGeometry(string kind)
        {
            // null, empty and unknown names all give null rather than throwing, so callers must
            // handle a missing geometry.
            Assert.Null(BsIconKind.GeometryKey(kind));
        }
    }
}
