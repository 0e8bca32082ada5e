using System.Collections.Generic;

namespace Eco.Ocl.ParserCore {

  /// <summary>
  /// The OCL scanner's table, built in code. It has two subtables, the main text
  /// (BoldOclLexClass.BoldOclLexExprMain) and the inside of a string literal
  /// (BoldOclLexClass.BoldOclLexExprStringLiteral). Each subtable has its character classes, its
  /// states (state 0 is the start) with a final state each, and its transitions; the keywords are
  /// looked up on a NAME. The table keeps the current subtable and the stack of pushed ones, so a
  /// table serves one scan at a time: give each scanner a new table.
  /// </summary>
  public class SSLexTable {

    /// <summary>
    /// Class representatives in the main subtable: a character of a class is translated to its
    /// class's lowest character, and the transitions are given on that character. 'E', 'e' and
    /// 'T' are kept out of the letter class because numbers and date-times use them on their own;
    /// a name goes on with any of NameStart.
    /// </summary>
    private const char Blank = '\t';
    private const char Digit = '0';
    private const char Letter = 'A';
    private const string NameStart = "AETe";
    private const string NameChars = "AETe0";

    /// <summary>
    /// Class representative in the string subtable: every character but the quote and the
    /// backslash.
    /// </summary>
    private const char StringChar = '\0';

    private const int NotFinal = 0;
    private const int NoToken = 0;

    private SSLexCharacterClass[][] m_classes;
    private SSLexFinalState[][] m_finals;
    private Dictionary<char, int>[][] m_transitions;
    private string[] m_keywords;
    private int[] m_keywordTokens;

    private int m_current;
    private Stack<int> m_stack;

    // the subtable being built
    private List<SSLexFinalState> m_buildFinals;
    private List<Dictionary<char, int>> m_buildTransitions;

    public SSLexTable() {
      m_classes = new SSLexCharacterClass[2][];
      m_finals = new SSLexFinalState[2][];
      m_transitions = new Dictionary<char, int>[2][];
      buildMain();
      buildStringLiteral();
      buildKeywords();
      m_current = BoldOclLexClass.BoldOclLexExprMain;
      m_stack = new Stack<int>();
    }

    /// <summary>
    /// The final state of q_state in the current subtable; a state that accepts nothing has a
    /// final state whose isFinal() is false.
    /// </summary>
    public SSLexFinalState lookupFinal( int q_state ) {
      return m_finals[m_current][q_state];
    }

    /// <summary>
    /// Replaces q_char[0] with its class representative when it belongs to one of the current
    /// subtable's character classes; other characters are left as they are.
    /// </summary>
    public bool translateClass( char[] q_char ) {
      SSLexCharacterClass[] classes = m_classes[m_current];
      for (int i = 0; i < classes.Length; i++) {
        if (classes[i].translate(q_char)) return true;
      }
      return false;
    }

    /// <summary>
    /// The state reached from q_state on q_char (a translated character) in the current subtable,
    /// or -1 when there is no transition.
    /// </summary>
    public int lookup( int q_state, char q_char ) {
      int next;
      if (m_transitions[m_current][q_state].TryGetValue(q_char, out next)) return next;
      return -1;
    }

    public void pushSubtable( int q_index ) {
      m_stack.Push(m_current);
      m_current = q_index;
    }

    /// <summary>
    /// Makes the last pushed subtable current again, or the main one when none is stacked.
    /// </summary>
    public void popSubtable() {
      m_current = m_stack.Count > 0 ? m_stack.Pop() : BoldOclLexClass.BoldOclLexExprMain;
    }

    public void gotoSubtable( int q_index ) {
      m_current = q_index;
    }

    /// <summary>
    /// Gives q_lexeme the keyword's token when its text is a keyword (case-sensitive); otherwise
    /// it keeps its token. Returns whether it was a keyword.
    /// </summary>
    public bool findKeyword( SSLexLexeme q_lexeme ) {
      string text = new string(q_lexeme.lexeme());
      for (int i = 0; i < m_keywords.Length; i++) {
        if (m_keywords[i] == text) {
          q_lexeme.token(m_keywordTokens[i]);
          return true;
        }
      }
      return false;
    }

    private void buildMain() {
      m_classes[BoldOclLexClass.BoldOclLexExprMain] = new SSLexCharacterClass[] {
        new SSLexCharacterClass(2, Blank, ' ', new int[] { '\t', '\r', ' ', ' ' }),
        new SSLexCharacterClass(1, Digit, '9', new int[] { '0', '9' }),
        new SSLexCharacterClass(9, Letter, 0xFFFF, new int[] {
          'A', 'D', 'F', 'S', 'U', 'Z', '_', '_', 'a', 'd', 'f', 'z',
          0xC0, 0xD6, 0xD8, 0xF6, 0xF8, 0xFFFF })
      };
      startSubtable();
      int start = state(NoToken, NotFinal, 0);

      // white space
      int blank = state(NoToken, SSLexFinalState.Final | SSLexFinalState.Ignore, 0);
      on(start, Blank, blank);
      on(blank, Blank, blank);

      // names, which may be keywords
      int name = state(BoldOclLexClass.BoldOclLexTokenNAME, SSLexFinalState.Final | SSLexFinalState.Keyword, 0);
      on(start, NameStart, name);
      on(name, NameChars, name);

      // 12, 1.5, 1.5e3, 1e-3; "1." is not a number, so 1..5 reads 1 and goes back to the dots
      int integer = state(BoldOclLexClass.BoldOclLexTokenINTEGER, SSLexFinalState.Final, 0);
      int point = state(NoToken, NotFinal, 0);
      int fraction = state(BoldOclLexClass.BoldOclLexTokenFLOAT, SSLexFinalState.Final, 0);
      int exponent = state(NoToken, NotFinal, 0);
      int exponentSign = state(NoToken, NotFinal, 0);
      int exponentDigits = state(BoldOclLexClass.BoldOclLexTokenFLOAT, SSLexFinalState.Final, 0);
      on(start, Digit, integer);
      on(integer, Digit, integer);
      on(integer, '.', point);
      on(point, Digit, fraction);
      on(fraction, Digit, fraction);
      on(integer, "eE", exponent);
      on(fraction, "eE", exponent);
      on(exponent, "+-", exponentSign);
      on(exponent, Digit, exponentDigits);
      on(exponentSign, Digit, exponentDigits);
      on(exponentDigits, Digit, exponentDigits);

      // #Name, #hh:mm[:ss], #yyyy-mm-dd and #yyyy-mm-ddThh:mm[:ss]; '0' stands for any digit
      int hash = state(NoToken, NotFinal, 0);
      int enumLiteral = state(BoldOclLexClass.BoldOclLexTokenENUMLITERAL, SSLexFinalState.Final, 0);
      on(start, '#', hash);
      on(hash, NameStart, enumLiteral);
      on(enumLiteral, NameChars, enumLiteral);
      int hashDigits = path(hash, "00", NoToken, NotFinal);
      int time = path(hashDigits, ":00", BoldOclLexClass.BoldOclLexTokenTIME, SSLexFinalState.Final);
      path(time, ":00", BoldOclLexClass.BoldOclLexTokenTIME, SSLexFinalState.Final);
      int date = path(hashDigits, "00-00-00", BoldOclLexClass.BoldOclLexTokenDATE, SSLexFinalState.Final);
      int dateTime = path(date, "T00:00", BoldOclLexClass.BoldOclLexTokenDATETIME, SSLexFinalState.Final);
      path(dateTime, ":00", BoldOclLexClass.BoldOclLexTokenDATETIME, SSLexFinalState.Final);

      // a quote starts a string literal, read in the string subtable
      int quote = state(BoldOclLexClass.BoldOclLexTokenStringSt, SSLexFinalState.Final | SSLexFinalState.Push,
        BoldOclLexClass.BoldOclLexExprStringLiteral);
      on(start, '\'', quote);

      // operators and punctuation; a longer one follows the transitions of its prefix
      operatorToken(start, "[", BoldOclLexClass.BoldOclLexTokenLBrack);
      operatorToken(start, "]", BoldOclLexClass.BoldOclLexTokenRBrack);
      operatorToken(start, "(", BoldOclLexClass.BoldOclLexTokenLParen);
      operatorToken(start, ")", BoldOclLexClass.BoldOclLexTokenRParen);
      operatorToken(start, "{", BoldOclLexClass.BoldOclLexTokenLBrace);
      operatorToken(start, "}", BoldOclLexClass.BoldOclLexTokenRBrace);
      operatorToken(start, ">", BoldOclLexClass.BoldOclLexTokenGreater);
      operatorToken(start, "<", BoldOclLexClass.BoldOclLexTokenLess);
      operatorToken(start, "=", BoldOclLexClass.BoldOclLexTokenEqual);
      operatorToken(start, ">=", BoldOclLexClass.BoldOclLexTokenGTEqual);
      operatorToken(start, "<=", BoldOclLexClass.BoldOclLexTokenLTEqual);
      operatorToken(start, "<>", BoldOclLexClass.BoldOclLexTokenNEqual);
      operatorToken(start, "+", BoldOclLexClass.BoldOclLexTokenPlus);
      operatorToken(start, "-", BoldOclLexClass.BoldOclLexTokenMinus);
      operatorToken(start, "*", BoldOclLexClass.BoldOclLexTokenMult);
      operatorToken(start, "/", BoldOclLexClass.BoldOclLexTokenDiv);
      operatorToken(start, ".", BoldOclLexClass.BoldOclLexTokenDot);
      operatorToken(start, "->", BoldOclLexClass.BoldOclLexTokenArrow);
      operatorToken(start, ",", BoldOclLexClass.BoldOclLexTokenComma);
      operatorToken(start, "@", BoldOclLexClass.BoldOclLexTokenCommercialAt);
      operatorToken(start, "|", BoldOclLexClass.BoldOclLexTokenBAR);
      operatorToken(start, ":", BoldOclLexClass.BoldOclLexTokenCOLON);
      operatorToken(start, "::", BoldOclLexClass.BoldOclLexTokenDOUBLECOLON);
      operatorToken(start, "..", BoldOclLexClass.BoldOclLexTokenDOUBLEDOT);
      operatorToken(start, ":=", BoldOclLexClass.BoldOclLexTokenASSIGN);
      operatorToken(start, ";", BoldOclLexClass.BoldOclLexTokenSTMTSEPARATOR);

      endSubtable(BoldOclLexClass.BoldOclLexExprMain);
    }

    /// <summary>
    /// Inside a string literal: the text up to the closing quote is one String token, kept as
    /// written (a backslash and the character after it stay in it, so \' does not close the
    /// literal); the closing quote is StringEnd and returns to the main subtable.
    /// </summary>
    private void buildStringLiteral() {
      m_classes[BoldOclLexClass.BoldOclLexExprStringLiteral] = new SSLexCharacterClass[] {
        new SSLexCharacterClass(3, StringChar, 0xFFFF, new int[] { 0, '\'' - 1, '\'' + 1, '\\' - 1, '\\' + 1, 0xFFFF })
      };
      startSubtable();
      int start = state(NoToken, NotFinal, 0);
      int text = state(BoldOclLexClass.BoldOclLexTokenString, SSLexFinalState.Final, 0);
      int escape = state(NoToken, NotFinal, 0);
      int end = state(BoldOclLexClass.BoldOclLexTokenStringEnd, SSLexFinalState.Final | SSLexFinalState.Pop, 0);
      on(start, StringChar, text);
      on(text, StringChar, text);
      on(start, '\\', escape);
      on(text, '\\', escape);
      on(escape, "\0'\\", text);
      on(start, '\'', end);
      endSubtable(BoldOclLexClass.BoldOclLexExprStringLiteral);
    }

    private void buildKeywords() {
      m_keywords = new string[] {
        "if", "let", "in", "then", "else", "endif", "enum",
        "Bag", "Set", "Sequence", "Collection",
        "div", "mod", "and", "or", "not", "xor", "implies"
      };
      m_keywordTokens = new int[] {
        BoldOclLexClass.BoldOclLexTokenIF, BoldOclLexClass.BoldOclLexTokenLET, BoldOclLexClass.BoldOclLexTokenIN,
        BoldOclLexClass.BoldOclLexTokenTHEN, BoldOclLexClass.BoldOclLexTokenELSE, BoldOclLexClass.BoldOclLexTokenENDIF,
        BoldOclLexClass.BoldOclLexTokenENUM,
        BoldOclLexClass.BoldOclLexTokenBAG, BoldOclLexClass.BoldOclLexTokenSET, BoldOclLexClass.BoldOclLexTokenSEQUENCE,
        BoldOclLexClass.BoldOclLexTokenCOLLECTION,
        BoldOclLexClass.BoldOclLexTokenIntDIV, BoldOclLexClass.BoldOclLexTokenMOD, BoldOclLexClass.BoldOclLexTokenAND,
        BoldOclLexClass.BoldOclLexTokenOR, BoldOclLexClass.BoldOclLexTokenNOT, BoldOclLexClass.BoldOclLexTokenXOR,
        BoldOclLexClass.BoldOclLexTokenIMPLIES
      };
    }

    private void startSubtable() {
      m_buildFinals = new List<SSLexFinalState>();
      m_buildTransitions = new List<Dictionary<char, int>>();
    }

    private void endSubtable( int q_index ) {
      m_finals[q_index] = m_buildFinals.ToArray();
      m_transitions[q_index] = m_buildTransitions.ToArray();
      m_buildFinals = null;
      m_buildTransitions = null;
    }

    /// <summary>
    /// Adds a state to the subtable being built and returns its number.
    /// </summary>
    private int state( int q_token, int q_flags, int q_pushIndex ) {
      m_buildFinals.Add(new SSLexFinalState(q_token, q_flags, q_pushIndex));
      m_buildTransitions.Add(new Dictionary<char, int>());
      return m_buildFinals.Count - 1;
    }

    private void on( int q_from, char q_char, int q_to ) {
      m_buildTransitions[q_from][q_char] = q_to;
    }

    private void on( int q_from, string q_chars, int q_to ) {
      foreach (char c in q_chars) on(q_from, c, q_to);
    }

    /// <summary>
    /// Adds a chain of new states reading q_chars from q_from; the last one gets q_token and
    /// q_flags, the others accept nothing. Returns the last state.
    /// </summary>
    private int path( int q_from, string q_chars, int q_token, int q_flags ) {
      int current = q_from;
      for (int i = 0; i < q_chars.Length; i++) {
        bool last = i == q_chars.Length - 1;
        int next = last ? state(q_token, q_flags, 0) : state(NoToken, NotFinal, 0);
        on(current, q_chars[i], next);
        current = next;
      }
      return current;
    }

    /// <summary>
    /// Adds an operator: its characters but the last follow the transitions already made for its
    /// prefix (so "&lt;=" goes on from "&lt;"), the last one leads to a new state with q_token.
    /// </summary>
    private void operatorToken( int q_start, string q_text, int q_token ) {
      int current = q_start;
      for (int i = 0; i < q_text.Length - 1; i++) {
        current = m_buildTransitions[current][q_text[i]];
      }
      int final = state(q_token, SSLexFinalState.Final, 0);
      on(current, q_text[q_text.Length - 1], final);
    }
  }
}
