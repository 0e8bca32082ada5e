/*
 * Maps a character onto its class code: when the char lies within [min, max] and within one of the
 * size inclusive ranges stored as pairs in the array, it is rewritten in place to min and true
 * returned.
 */
namespace Eco.Ocl.ParserCore {

  public class SSLexCharacterClass {

    private int m_size;
    private int m_min;
    private int m_max;
    private int[] m_array;

    public SSLexCharacterClass( int q_size, int q_min, int q_max, int[] q_array ) {
      m_size = q_size;
      m_min = q_min;
      m_max = q_max;
      m_array = q_array;
    }

    internal bool translate( char[] q_char ) {
      char _char = q_char[0];

      if (_char < m_min || _char > m_max) {
        return false;
      } else {
        for (int i=0; i < m_size; i++) {
          if (_char >= m_array[ i*2   ]
           && _char <= m_array[ i*2+1 ]) {
            q_char[0] = (char)m_min;
            return true;
          }
        }
        return false;
      }
    }
  }
}
