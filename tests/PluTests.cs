/*
 * Seeds memory bank 2 of a device with a page list and two PLU pages, then reads them through the
 * service object. It then changes one price and checks that writing the collection back changes
 * only that value and clears a stray record.
 */
using System;
using System.Linq;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;
using Xunit;

public class PluTests
{
    [Theory]
    [InlineData("1.0.035")]
    [InlineData("1.0.043")]
    public void ReadsThePagesAndZReportPageListAndWritesAChangedPageBack(string version)
    {
        Ecr ecr;
        EcrServiceObject so = Rig.Open(version, out ecr);
        byte[] memory = ecr.Memory(2);
        // The page list: two PLU pages (3 with 2 records, 5 with 1), one Z-report page (4 with 6).
        byte[] list = { 2, 1, 3, 0, 2, 0, 5, 0, 1, 0, 4, 0, 6, 0 };
        // After the two counts, each entry is a page and a record count, each two bytes, low byte
        // first.
        Array.Copy(list, memory, list.Length);
        // Page n starts at n * 0x400, and each record is eight bytes, a code then a price, so page
        // 3 holds 11/110 and 12/120.
        BitConverter.GetBytes(11u).CopyTo(memory, 3 * 0x400);
        BitConverter.GetBytes(110u).CopyTo(memory, 3 * 0x400 + 4);
        BitConverter.GetBytes(12u).CopyTo(memory, 3 * 0x400 + 8);
        BitConverter.GetBytes(120u).CopyTo(memory, 3 * 0x400 + 12);
        // This is a third record beyond page 3's count of two; it is not read, and Write zeroes
        // it, as the last check expects.
        BitConverter.GetBytes(99u).CopyTo(memory, 3 * 0x400 + 16);
        BitConverter.GetBytes(51u).CopyTo(memory, 5 * 0x400);

        PluCollection plu = so.ReadPlu();

        Assert.Equal(new[] { "3:2", "5:1" }, plu.PageList.Select(pd => pd.Page + ":" + pd.Count));
        Assert.Equal(new[] { "4:6" }, plu.ZReportPageList.Select(pd => pd.Page + ":" + pd.Count));
        Assert.Equal(new uint[] { 11, 12 }, plu.Pages[0].Select(r => r.code));
        Assert.Equal(new uint[] { 110, 120 }, plu.Pages[0].Select(r => r.price));
        Assert.Equal(new uint[] { 51 }, plu.Pages[1].Select(r => r.code));

        byte[] before = (byte[])memory.Clone();
        plu.Pages[0][1].price = 125;
        plu.Write();

        Assert.Equal(125u, BitConverter.ToUInt32(memory, 3 * 0x400 + 12));
        // 125 fits in the low byte, so only that byte of the old price 120 differs.
        before[3 * 0x400 + 12] = 125;
        before[3 * 0x400 + 16] = 0;
        Assert.Equal(before, memory);
    }
}
