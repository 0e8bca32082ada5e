namespace Eco.Ocl.ParserCore {

  /// <summary>
  /// Feeds the scanner the characters of a string. It keeps the start of the current lexeme and
  /// the read position; the scanner reads ahead, then flushes the lexeme up to a mark, and the
  /// characters read past the mark are read again for the next lexeme.
  /// </summary>
  public class SSLexConsumer {

    private string m_text;
    private int m_start;   // index of the current lexeme's first character
    private int m_index;   // index of the next character to read
    private int m_line;    // line of m_start, counted from 0
    private char m_current;

    public SSLexConsumer( string q_text ) {
      m_text = q_text ?? "";
      m_start = 0;
      m_index = 0;
      m_line = 0;
    }

    /// <summary>
    /// Reads the next character; false at the end of the input.
    /// </summary>
    public bool next() {
      if (m_index >= m_text.Length) return false;
      m_current = m_text[m_index];
      m_index++;
      return true;
    }

    /// <summary>
    /// The character read last by next().
    /// </summary>
    public char getCurrent() {
      return m_current;
    }

    /// <summary>
    /// Marks the position after the current character.
    /// </summary>
    public SSLexMark mark() {
      return new SSLexMark(m_index);
    }

    /// <summary>
    /// Ends the current lexeme at q_mark: the next lexeme starts there, and what was read beyond
    /// it is read again.
    /// </summary>
    public void flushLexeme( SSLexMark q_mark ) {
      moveStart(q_mark.index());
    }

    /// <summary>
    /// Drops the first character of the current lexeme after a scanning error, and reads again
    /// from the character after it, so every error consumes exactly one character.
    /// </summary>
    public void flushLexeme() {
      moveStart(m_start + 1);
    }

    /// <summary>
    /// For a rule with trailing context: the lexeme ends at q_mark, so the characters read beyond
    /// it are given back to be read again.
    /// </summary>
    public void flushEndOfLine( SSLexMark q_mark ) {
      m_index = q_mark.index();
    }

    /// <summary>
    /// For a start-of-line rule matched after the first line: the characters read beyond q_mark
    /// are given back to be read again.
    /// </summary>
    public void flushStartOfLine( SSLexMark q_mark ) {
      m_index = q_mark.index();
    }

    /// <summary>
    /// Line of the current lexeme's start, counted from 0.
    /// </summary>
    public int line() {
      return m_line;
    }

    /// <summary>
    /// Offset of the current lexeme's start in the input, counted from 0.
    /// </summary>
    public int offset() {
      return m_start;
    }

    /// <summary>
    /// The current lexeme's text, up to q_mark, or up to the read position when q_mark is null.
    /// </summary>
    internal char[] lexemeText( SSLexMark q_mark ) {
      int end = q_mark == null ? m_index : q_mark.index();
      return m_text.ToCharArray(m_start, end - m_start);
    }

    private void moveStart( int q_index ) {
      if (q_index > m_text.Length) q_index = m_text.Length;
      for (int i = m_start; i < q_index; i++) {
        if (m_text[i] == '\n') m_line++;
      }
      m_start = q_index;
      m_index = q_index;
    }
  }
}
