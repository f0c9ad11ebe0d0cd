/*
 * Tests GraphicsUtility on made-up machines. Machine writes adapter lines and
 * Win32_VideoController rows to temp files and names them in the variables that the SlimDX and WMI
 * stubs read. Those variables are process-wide and each test overwrites them, hence the
 * assembly-wide switch to serial tests.
 */
using System;
using System.IO;
using System.Linq;
using DaylightLauncher;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GraphicsUtilityTests
{
    private static void Machine(String adapters, String controllers)
    {
        String adapterFile = Path.GetTempFileName();
        File.WriteAllText(adapterFile, adapters);
        String wmiFile = Path.GetTempFileName();
        File.WriteAllText(wmiFile, "Description|DriverVersion|CurrentBitsPerPixel\n" + controllers);
        Environment.SetEnvironmentVariable("SLIMDX_ADAPTERS", adapterFile);
        Environment.SetEnvironmentVariable("WMI_Win32_VideoController", wmiFile);
    }

    [Fact]
    public void GetGraphicsCardsListsEachAdapterInOrder()
    {
        // The expected IsActive values match which adapters list outputs. Level 45312 has no
        // FeatureLevel name, so it comes back as digits. Only the Radeon matches the single
        // controller row, and the other two get "Unknown".
        Machine("Radeon RX 580|Level_11_0|\\\\.\\DISPLAY1,\\\\.\\DISPLAY2\nBasic Adapter|Level_10_1|\nNew Card|45312|\\\\.\\DISPLAY3\n",
            "AMD RADEON RX 580 SERIES|24.20.11021|32\n");

        var cards = GraphicsUtility.GetGraphicsCards();

        Assert.Equal(new[] { "Radeon RX 580", "Basic Adapter", "New Card" }, cards.Select(c => c.GraphicsCardName));
        Assert.Equal(new[] { true, false, true }, cards.Select(c => c.IsActive));
        Assert.Equal(new[] { "Feature Level 11.0", "Feature Level 10.1", "45312" }, cards.Select(c => c.CurrentFeatureLevel));
        Assert.Equal(new[] { "24.20.11021", "Unknown", "Unknown" }, cards.Select(c => c.DriverVersion));
        Assert.Equal(new[] { "DISPLAY1", "DISPLAY2" }, cards[0].OutputDisplays);
        Assert.Empty(cards[1].OutputDisplays);
    }

    /// <summary>
    /// A card passes only when it has Level_11_0 and an output together. No adapters, no output, a
    /// lower level, or the two split across two cards all fail.
    /// </summary>
    [Theory]
    [InlineData("Card|Level_11_0|\\\\.\\DISPLAY1", true)]
    [InlineData("", false)]
    [InlineData("Card|Level_11_0|", false)]
    [InlineData("Card|Level_10_1|\\\\.\\DISPLAY1", false)]
    [InlineData("Idle|Level_11_0|\nBusy|Level_10_1|\\\\.\\DISPLAY1", false)]
    public void GraphicsCheckNeedsOneActiveCardAtLevel11(String adapters, bool passes)
    {
        Machine(adapters, "");

        Assert.Equal(passes, GraphicsUtility.DoesGraphicsCardsPass(GraphicsUtility.GetGraphicsCards()));
    }

    [Theory]
    [InlineData("NVIDIA GeForce GTX 970 (rev a1)", true)]
    [InlineData("nvidia geforce gtx 970", false)]
    [InlineData("GeForce", false)]
    [InlineData("Intel HD Graphics", false)]
    public void IsCardActiveNeedsItsDescriptionInTheNameAndBitsPerPixel(String name, bool active)
    {
        // The Intel row's empty bits-per-pixel field reads as null. The cases show that the name
        // must contain a row's description in matching case, not the reverse.
        Machine("", "NVIDIA GeForce GTX 970|1.0|32\nIntel HD Graphics|2.0|\n");

        Assert.Equal(active, GraphicsUtility.IsCardActive(name));
    }
}
