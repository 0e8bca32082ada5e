namespace Eco.Ocl.ParserCore {

  /// <summary>
  /// A position in the consumer's input, taken by SSLexConsumer.mark() after the current character.
  /// The scanner keeps it opaque and hands it back to the consumer to cut a lexeme there.
  /// </summary>
  public class SSLexMark {

    private int m_index;

    internal SSLexMark( int q_index ) {
      m_index = q_index;
    }

    /// <summary>
    /// Index in the input of the first character after the marked one.
    /// </summary>
    internal int index() {
      return m_index;
    }
  }
}
