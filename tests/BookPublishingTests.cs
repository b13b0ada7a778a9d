using Publishmentation;
using Xunit;

public class BookPublishingTests
{
    [Fact]
    public void RePublishingKeepsReprintsInCallOrder()
    {
        BookPublishing book = new BookPublishing();
        RePublishmentClass reprint = new RePublishmentClass();
        book.rePublishing(reprint);
        book.rePublishing(reprint);
        book.rePublishing(null);
        Assert.Equal(new object[] { reprint, reprint, null }, book.RePublish.ToArray());
    }
}
