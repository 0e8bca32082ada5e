namespace Eco.Ocl.ParserCore {

  /// <summary>
  /// Table-driven longest-match scanner. It reads characters from the consumer, walks the state
  /// table and turns the last final state reached into a lexeme.
  /// </summary>
  public class SSLex {

    private int m_state;
    private char[] m_currentChar;
    private SSLexTable m_table;
    private SSLexConsumer m_consumer;

    internal SSLex( SSLexTable q_table, SSLexConsumer q_consumer ) {
      m_table = q_table;
      m_consumer = q_consumer;
      // The table's translateClass rewrites element 0 in place with the character's class, and
      // lookup uses that rewritten value.
      m_currentChar = new char[1]; // we need an array to get by reference
    }

    public SSLexTable table() {
      return m_table;
    }

    public SSLexConsumer consumer() {
      return m_consumer;
    }

    public virtual bool error(SSLexLexeme q_lexeme) {
      // called when next() reads no valid characters
      // return false to skip character and continue reading
      // return true to abort and return the erroneous lexeme
      return false;
    }

    public virtual bool complete(SSLexLexeme q_lexeme) {
      // called when next() reads a valid lexeme complete with all attributes
      // return false if the lexeme shouldn't be returned.
      return true;
    }

    // Return next lexeme with all attributes, the erroneous lexeme if error()
    // aborts the scanning, or null when the input is exhausted.
    internal SSLexLexeme next() {
      bool valid = false;
      SSLexLexeme lexeme = null;

      // we keep track of the state, last final state found while reading characters
      // and the final state now so we can operate on the stacks of states.
      SSLexFinalState finalState = null;
      SSLexFinalState finalStateNow;

      for (;;) {
        // start a lexeme. this means to start from beginning of lexical table and
        // mark buffer and token attributes, and set a couple of variables
        m_state = 0;
        valid = false;

        // step to the start state and mark so the marker can be used later if an error occurs
        SSLexMark markPos = null;
        SSLexMark contextMark = null;
        // State 0 is the start state. If it is already final, an empty match is possible, so the
        // position is marked before any input is read.
        finalState = m_table.lookupFinal(m_state);
        if (finalState.isFinal()) m_consumer.mark();

        // read one character at a time and look up a new table state
        while (m_consumer.next()) {
          valid = true;
          m_currentChar[0] = m_consumer.getCurrent();
          m_table.translateClass(m_currentChar);
          m_state = m_table.lookup(m_state, m_currentChar[0]);
          // A state of -1 means no transition exists. Reading stops there, and the character just
          // read does not belong to the current lexeme.
          if (m_state==-1) {
            // invalid character, lexeme ends. break out to use current final state
            break;
          }

          // for every character remember last final state (if any) and it's attributes.
          // this means we "look ahead" as many characters as needed.
          finalStateNow = m_table.lookupFinal(m_state);
          // Only final states move markPos. After a failed look-ahead, the lexeme is cut back to
          // the last accepted position, not to the last character read.
          if (finalStateNow.isFinal()) {
            markPos = m_consumer.mark();
            finalState = finalStateNow;
          }
          if (finalStateNow.isContextStart()) {
            contextMark = m_consumer.mark();
          }
        }

        // terminate if we didn't read anything. usually this means end of input buffer.
        if (!valid) {
          // Only an empty read ends the outer loop with no lexeme, so lexeme is null here.
          break;
        }

        // we're done now. last final state holds info on what to do with this lexeme.
        // check some special things first.
        if (finalState.isContextEnd() && markPos!=null) {
          // this must be done before anything else in case of push/pop of context
          //  (and two rules starting and ending a line for instnce)
          if (contextMark!=null) markPos = contextMark;
          m_consumer.flushEndOfLine(markPos);
        }
        // Subtable pushes and pops for ignored lexemes are applied here because continue skips the
        // later block.
        if (finalState.isIgnore() && markPos!=null) {
          // skip this lexeme, erase consumed text (if any) and restart main loop
          m_consumer.flushLexeme(markPos);

          // pop/push is performed at regular intervals for ignored tokens as well.
          if (finalState.isPop() && finalState.isPush()) m_table.gotoSubtable(finalState.pushIndex());
          else if (finalState.isPop()) m_table.popSubtable();
          else if (finalState.isPush()) m_table.pushSubtable(finalState.pushIndex());
          continue;
        }

        // handle errors
        if (!finalState.isFinal() || markPos==null) {
          // invalid characters only or error occurred.
          // we need to do some callback error handling since lexeme
          // is considered incorrect. Signal an error.
          lexeme = new SSLexLexeme(m_consumer);
          if (error(lexeme)) {
            // abort and return the erroneous lexeme
            break;
          }
          // error() returned false meaning we should erase input and
          // restart main loop
          m_consumer.flushLexeme();
          // Reset so that a rejected error lexeme is never returned by a later break.
          lexeme = null;
          continue;
        }

        // so valid lexeme found, do final stuff. pop/push context/view subtables first.
        if (finalState.isPop() && finalState.isPush()) m_table.gotoSubtable(finalState.pushIndex());
        else if (finalState.isPop()) m_table.popSubtable();
        else if (finalState.isPush()) m_table.pushSubtable(finalState.pushIndex());
        
        // check if this is a start of line before we return the lexeme
        if (finalState.isStartOfLine() && m_consumer.line()!=0 && m_consumer.offset()!=0) {
          // we check that the scanner isn't on the first line, beacuse then it doesn't
          // mean anything, and the first real line (and real text) begins at 2nd line.
          // we also check that we not on the first column either for the same reason.
          m_consumer.flushStartOfLine(markPos);
        }

        // create the lexeme and return it
        lexeme = new SSLexLexeme(m_consumer, finalState, markPos);
        // The keyword lookup runs before flushLexeme, while the consumed text still belongs to the
        // lexeme.
        if (finalState.isKeyword()) m_table.findKeyword(lexeme);
        m_consumer.flushLexeme(markPos);

        // callback to the user. if the lexeme is rejected, discard it
        // and read the next one
        if (!complete(lexeme)) {
          lexeme = null;
          continue;
        }

        // valid complete lexeme returned. break out of lexeme reading loop
        break;
      }

      return lexeme;
    }

  }
}
