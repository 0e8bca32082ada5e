namespace Eco.Ocl.Impl
{
  using System.Collections.Generic;
  using Eco.Ocl.ParserCore;

  /// <summary>
  /// One entry of the parser's value stack: the lexeme a token carried, or what a semantic action
  /// built from it (a node, a name, a list of entries, a declared type or a range), with the
  /// offset in the expression that errors report.
  /// </summary>
  public class OclStackElement
  {
    private int m_Offset;
    private SSLexLexeme m_Lexeme;
    private OclNode m_Node;
    private string m_Name;
    private List<OclStackElement> m_List;
    private List<OclStackElement> m_DeclaratorTypeList;
    private bool m_SimpleTypeSpecifierIsEnum;
    private OclNode m_Start;
    private OclNode m_Stop;

    public OclStackElement(int offset)
    {
      m_Offset = offset;
    }

    /// <summary>
    /// An entry for a scanned token; its offset is the offset of the lexeme's first character.
    /// </summary>
    public OclStackElement(SSLexLexeme lexeme)
    {
      m_Lexeme = lexeme;
      m_Offset = lexeme.offset();
    }

    /// <summary>
    /// Position in the expression, counted from 0.
    /// </summary>
    public int Offset
    {
      get { return m_Offset; }
      set { m_Offset = value; }
    }

    /// <summary>
    /// The tree node an action built, or null.
    /// </summary>
    public OclNode Node
    {
      get { return m_Node; }
      set { m_Node = value; }
    }

    /// <summary>
    /// A name (of a path part or a declared variable), or null.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    /// <summary>
    /// The entries of a list (arguments, path parts, collection elements), or null.
    /// </summary>
    public List<OclStackElement> List
    {
      get { return m_List; }
      set { m_List = value; }
    }

    /// <summary>
    /// The path of a declared type, or null when no type was declared.
    /// </summary>
    public List<OclStackElement> DeclaratorTypeList
    {
      get { return m_DeclaratorTypeList; }
      set { m_DeclaratorTypeList = value; }
    }

    public bool SimpleTypeSpecifierIsEnum
    {
      get { return m_SimpleTypeSpecifierIsEnum; }
      set { m_SimpleTypeSpecifierIsEnum = value; }
    }

    /// <summary>
    /// First bound of a range; non-null marks the entry as a range.
    /// </summary>
    public OclNode Start
    {
      get { return m_Start; }
      set { m_Start = value; }
    }

    /// <summary>
    /// Last bound of a range.
    /// </summary>
    public OclNode Stop
    {
      get { return m_Stop; }
      set { m_Stop = value; }
    }

    /// <summary>
    /// The scanned lexeme this entry stands for, or null for an entry an action built.
    /// </summary>
    public SSLexLexeme lexeme()
    {
      return m_Lexeme;
    }

    /// <summary>
    /// A shallow copy: the node and the lists are shared with this entry.
    /// </summary>
    public OclStackElement Clone()
    {
      return (OclStackElement)MemberwiseClone();
    }
  }
}
