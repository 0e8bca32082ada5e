namespace Eco.Ocl.ParserCore {

  /// <summary>
  /// One scanned lexeme: its text, its token code and the offset of its first character in the
  /// input (0 for the first character), which the parser passes on as the position of its nodes
  /// and errors.
  /// </summary>
  public class SSLexLexeme {

    private char[] m_lexeme;
    private int m_token;
    private int m_offset;

    /// <summary>
    /// An erroneous lexeme: all the characters read since the lexeme started, token 0.
    /// </summary>
    public SSLexLexeme( SSLexConsumer q_consumer ) {
      m_lexeme = q_consumer.lexemeText(null);
      m_token = 0;
      m_offset = q_consumer.offset();
    }

    /// <summary>
    /// A valid lexeme: the characters from the lexeme start up to q_mark, with the final state's
    /// token.
    /// </summary>
    public SSLexLexeme( SSLexConsumer q_consumer, SSLexFinalState q_finalState, SSLexMark q_mark ) {
      m_lexeme = q_consumer.lexemeText(q_mark);
      m_token = q_finalState.token();
      m_offset = q_consumer.offset();
    }

    public char[] lexeme() {
      return m_lexeme;
    }

    public int token() {
      return m_token;
    }

    /// <summary>
    /// Sets the token code, as the keyword lookup does for a NAME that is a keyword.
    /// </summary>
    public void token( int q_token ) {
      m_token = q_token;
    }

    /// <summary>
    /// Offset of the lexeme's first character in the input, counted from 0.
    /// </summary>
    public int offset() {
      return m_offset;
    }
  }
}
