/*
 * Converts a view between an XML "View" element and a node holding its name and text, and compares
 * two views.
 */
namespace Views {
  using System.Xml;

  public class ViewNode:SerializableNode {
    public string
      Text;

    public static ViewNode FromXmlNode(XmlNode X) {
      // Returns null for a missing node or any element not named View, so callers must check for
      // null.
      if (X==null||
        XMLA.Name(X)!="View"
        ) return null;
      return new ViewNode() {
        Name=XMLA.AttS(X,"Name")
        ,Text=XMLA.Val(X.ChildNodes[0])
      };
    }
    override public string GetElementName() {
      return "View";
    }
    override public XmlNode ToXmlNode(XmlDocument X) {
      XmlElement Y=X.MakeNode("View");
      Y.MakeAtt("Name",Name);
      Y.MakeVal("Text",Text);
      return Y;
    }
    override public bool IsEqualTo(SerializableNode Old) {
      // The direct cast throws InvalidCastException if Old is not a ViewNode.
      ViewNode O=(ViewNode)Old;
      return Strings.Compare(Name,O.Name)&&Strings.Compare(Text,O.Text);
    }
  }
}
