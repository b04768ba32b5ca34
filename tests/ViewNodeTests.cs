/*
 * Tests ViewNode's XML form: a View element with a Name attribute and a Text child. FromXmlNode
 * reads it back, and IsEqualTo compares both Name and Text, so a difference in either makes two
 * views unequal.
 */
using System.Xml;
using Views;
using Xunit;

public class ViewNodeTests
{
    [Fact]
    public void ViewIsWrittenReadBackAndCompared()
    {
        var view = new ViewNode { Name = "Active", Text = "SELECT 1" };
        XmlNode node = view.ToXmlNode(new XmlDocument());
        Assert.Equal("<View Name=\"Active\"><Text>SELECT 1</Text></View>", node.OuterXml);

        ViewNode read = ViewNode.FromXmlNode(node);
        Assert.Equal("Active", read.Name);
        Assert.Equal("SELECT 1", read.Text);
        Assert.True(view.IsEqualTo(read));
        Assert.False(view.IsEqualTo(new ViewNode { Name = "Active", Text = "SELECT 2" }));
        Assert.False(view.IsEqualTo(new ViewNode { Name = "Other", Text = "SELECT 1" }));
    }

    [Fact]
    public void ViewWithoutTextSurvivesTheRoundTrip()
    {
        var view = new ViewNode { Name = "Empty" };
        // A view with no Text must still compare equal after it is written out and read back.
        Assert.True(view.IsEqualTo(ViewNode.FromXmlNode(view.ToXmlNode(new XmlDocument()))));
    }

    [Fact]
    public void NullOrOtherElementsReadAsNull()
    {
        Assert.Null(ViewNode.FromXmlNode(null));
        // FromXmlNode returns null, rather than throwing, for an element other than View.
        Assert.Null(ViewNode.FromXmlNode(new XmlDocument().CreateElement("Table")));
    }
}
