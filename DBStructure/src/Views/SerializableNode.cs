namespace Views {
  using System.Xml;

  /// <summary>
  /// A named node that writes itself to XML and compares itself with another of its kind.
  /// </summary>
  public abstract class SerializableNode {
    public string
      Name;

    public abstract string GetElementName();
    public abstract XmlNode ToXmlNode(XmlDocument X);
    public abstract bool IsEqualTo(SerializableNode Old);
  }

  /// <summary>Reads names, attributes and text of XML nodes.</summary>
  public static class XMLA {
    public static string Name(XmlNode X) {
      return X.Name;
    }
    public static string AttS(XmlNode X,string Name) {
      XmlAttribute A=X.Attributes[Name];
      return A==null?null:A.Value;
    }
    public static string Val(XmlNode X) {
      return X==null?null:X.InnerText;
    }
  }

  public static class Strings {
    /// <summary>Equality in which null counts as empty.</summary>
    public static bool Compare(string A,string B) {
      return (A??"")==(B??"");
    }
  }

  /// <summary>Writes elements, attributes and text elements.</summary>
  public static class XmlWriting {
    public static XmlElement MakeNode(this XmlDocument X,string Name) {
      return X.CreateElement(Name);
    }
    public static void MakeAtt(this XmlElement X,string Name,string Value) {
      X.SetAttribute(Name,Value);
    }
    public static XmlElement MakeVal(this XmlElement X,string Name,string Text) {
      XmlElement Y=X.OwnerDocument.MakeNode(Name);
      Y.InnerText=Text;
      X.AppendChild(Y);
      return Y;
    }
  }
}
