namespace Eco.Ocl.ParserCore {

  /// <summary>
  /// What a table state means when a lexeme ends in it: whether it accepts, the token code it
  /// gives, whether the lexeme is skipped, whether the token is looked up as a keyword, and which
  /// subtable becomes current afterwards.
  /// </summary>
  public class SSLexFinalState {

    /// <summary>
    /// The state accepts: the text read up to it is a lexeme.
    /// </summary>
    public const int Final = 0x01;
    /// <summary>
    /// The lexeme is skipped (white space), not returned.
    /// </summary>
    public const int Ignore = 0x02;
    /// <summary>
    /// The subtable given by the push index becomes current; the current one is stacked.
    /// </summary>
    public const int Push = 0x04;
    /// <summary>
    /// The stacked subtable becomes current again. With Push, the push index replaces the
    /// current subtable without touching the stack.
    /// </summary>
    public const int Pop = 0x08;
    /// <summary>
    /// The lexeme's text is looked up in the table's keywords, which may change its token.
    /// </summary>
    public const int Keyword = 0x10;
    /// <summary>
    /// Trailing-context and start-of-line rules; SSLex asks for them, no rule of the OCL table
    /// sets them.
    /// </summary>
    public const int ContextStart = 0x20;
    public const int ContextEnd = 0x40;
    public const int StartOfLine = 0x80;

    private int m_token;
    private int m_flags;
    private int m_pushIndex;

    public SSLexFinalState( int q_token, int q_flags, int q_pushIndex ) {
      m_token = q_token;
      m_flags = q_flags;
      m_pushIndex = q_pushIndex;
    }

    /// <summary>
    /// The token code given to a lexeme that ends in this state.
    /// </summary>
    public int token() {
      return m_token;
    }

    public bool isFinal() {
      return (m_flags & Final) != 0;
    }

    public bool isIgnore() {
      return (m_flags & Ignore) != 0;
    }

    public bool isPush() {
      return (m_flags & Push) != 0;
    }

    public bool isPop() {
      return (m_flags & Pop) != 0;
    }

    public bool isKeyword() {
      return (m_flags & Keyword) != 0;
    }

    public bool isContextStart() {
      return (m_flags & ContextStart) != 0;
    }

    public bool isContextEnd() {
      return (m_flags & ContextEnd) != 0;
    }

    public bool isStartOfLine() {
      return (m_flags & StartOfLine) != 0;
    }

    /// <summary>
    /// The subtable that Push (or Push with Pop) makes current.
    /// </summary>
    public int pushIndex() {
      return m_pushIndex;
    }
  }
}
