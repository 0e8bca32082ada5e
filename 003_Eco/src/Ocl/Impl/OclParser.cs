/*
 * Turns an expression string into an untyped OclNode tree. Parse scans the whole text into a token
 * list first. It then descends through one method per precedence level, each calling the
 * next-higher level for its operands. Every construct it recognizes goes with its token offset to
 * m_Backend, whose returned OclStackElement values the callers combine. The token list, cursor and
 * end offset are instance fields that each Parse call resets. Every syntax error is an
 * EBoldOCLAbort built from the cursor's position.
 */
namespace Eco.Ocl.Impl
{
  using System;
  using System.Collections.Generic;
  using Eco.FrameworkImpl.Ocl;
  using Eco.Ocl.ParserCore;
  using Eco.UmlRt;

  /// <summary>
  /// Reads an OCL expression (with the action language's := and ;) and builds its untyped tree
  /// through the semantic actions of OclParserCoreBackend. It is a recursive-descent parser over
  /// the lexemes of BoldOclLexClass. Precedence, from lowest to highest:
  /// ;  then  :=  then  implies  then  or xor  then  and  then  = &lt;&gt;  then  &lt; &gt; &lt;= &gt;=
  /// then  + -  then  * / div mod  then  not and unary minus  then  . -&gt; [qualifier] @ and calls.
  /// Binary operators are left-associative, := is right-associative. A syntax error throws
  /// EBoldOCLAbort with the message "offset:text", offset being that of the offending token (the
  /// length of the expression at its end).
  /// </summary>
  public class OclParser
  {
    /// <summary>
    /// Created once per parser and used by every Parse call; all node building goes through it.
    /// </summary>
    private OclParserCoreBackend m_Backend;
    /// <summary>
    /// The whole token list of the current expression, so lookahead can reach any distance by index
    /// (ParseCallParameters looks two tokens ahead).
    /// </summary>
    private List<SSLexLexeme> m_Tokens;
    /// <summary>
    /// Cursor into m_Tokens; tokens before it are consumed.
    /// </summary>
    private int m_Index;
    /// <summary>
    /// Offset reported when the cursor is past the last token: the length of the expression.
    /// </summary>
    private int m_EndOffset;

    public OclParser(IEcoTypeSystem typeSystem)
    {
      // The type system goes only to the backend; the parser itself reads only tokens.
      m_Backend = new OclParserCoreBackend(typeSystem);
    }

    /// <summary>
    /// Parses a whole expression and returns the root of its tree.
    /// </summary>
    public OclNode Parse(string expression)
    {
      // An empty string passes this check, yields no tokens and is rejected below with offset 0.
      if (expression == null)
        throw new ArgumentNullException("expression");
      m_Tokens = Scan(expression);
      m_Index = 0;
      m_EndOffset = expression.Length;
      if (m_Tokens.Count == 0)
        throw EBoldOCLAbort.CreateFmt("{0}:Syntax error: empty expression", 0);
      // The lowest level is the entry point, so the whole input may use ; and :=.
      OclStackElement result = ParseSequence();
      // Input left over after a complete expression is an error. For "a b", ParseFeatureCall reads
      // a and stops at the NAME b, so m_Index is 1 of 2. The message then names b's offset, 2, and
      // found "b".
      if (m_Index < m_Tokens.Count)
        throw SyntaxError("an operator or the end of the expression");
      return result.Node;
    }

    /// <summary>
    /// Reads every lexeme of the text; each scan needs a table of its own.
    /// </summary>
    private static List<SSLexLexeme> Scan(string text)
    {
      List<SSLexLexeme> tokens = new List<SSLexLexeme>();
      // A fresh table and consumer per scan; next() is called until it returns null.
      BoldOclLexClass lexer = new BoldOclLexClass(new SSLexTable(), new SSLexConsumer(text));
      SSLexLexeme lexeme;
      while ((lexeme = lexer.next()) != null)
        tokens.Add(lexeme);
      return tokens;
    }

    #region Tokens

    private int Peek()
    {
      return PeekAt(0);
    }

    /// <summary>
    /// The token code ahead by distance, or 0 past the end.
    /// </summary>
    private int PeekAt(int distance)
    {
      int i = m_Index + distance;
      // Returns 0 past the end rather than throwing, so the callers' comparisons need no bounds
      // check.
      return i < m_Tokens.Count ? m_Tokens[i].token() : 0;
    }

    private int CurrentOffset()
    {
      // Used both for error offsets and for the offsets of nodes whose first token has not been
      // taken yet.
      return m_Index < m_Tokens.Count ? m_Tokens[m_Index].offset() : m_EndOffset;
    }

    private SSLexLexeme Take()
    {
      // No bounds check: every caller first sees the token through Peek or Expect.
      return m_Tokens[m_Index++];
    }

    private SSLexLexeme Expect(int token, string what)
    {
      // On a mismatch nothing is consumed and the error names the current token.
      if (Peek() != token)
        throw SyntaxError(what);
      return Take();
    }

    private EBoldOCLAbort SyntaxError(string expected)
    {
      // For "(1", the Expect for ")" finds no token and reports "2:Syntax error: expected ")",
      // found the end of the expression". The 2 is m_EndOffset.
      string found = m_Index < m_Tokens.Count ? "\"" + new string(m_Tokens[m_Index].lexeme()) + "\"" : "the end of the expression";
      // Returned rather than thrown, so callers write throw SyntaxError(...) and the compiler sees
      // that the path ends.
      return EBoldOCLAbort.CreateFmt("{0}:Syntax error: expected {1}, found {2}", CurrentOffset(), expected, found);
    }

    #endregion

    #region Operators

    /// <summary>
    /// e ; e ; ... (lowest).
    /// </summary>
    private OclStackElement ParseSequence()
    {
      OclStackElement left = ParseAssignment();
      // The loop makes the chain left-leaning: "a; b; c" becomes ;(;(a, b), c). Each node carries
      // the offset of its separator.
      while (Peek() == BoldOclLexClass.BoldOclLexTokenSTMTSEPARATOR)
      {
        int offs = Take().offset();
        OclStackElement right = ParseAssignment();
        left = m_Backend.Make2Operation(";", left, right, offs);
      }
      return left;
    }

    /// <summary>
    /// e := e, right-associative.
    /// </summary>
    private OclStackElement ParseAssignment()
    {
      OclStackElement left = ParseImplies();
      if (Peek() == BoldOclLexClass.BoldOclLexTokenASSIGN)
      {
        int offs = Take().offset();
        // Recursing into the same level makes := right-associative: "a := b := c" becomes :=(a,
        // :=(b, c)). The left side is any implies-level expression; the parser does not check it.
        OclStackElement right = ParseAssignment();
        left = m_Backend.Make2Operation(":=", left, right, offs);
      }
      return left;
    }

    private OclStackElement ParseImplies()
    {
      OclStackElement left = ParseOr();
      while (Peek() == BoldOclLexClass.BoldOclLexTokenIMPLIES)
      {
        int offs = Take().offset();
        // The right operand comes from the next level, so "a implies b implies c" groups as
        // implies(implies(a, b), c).
        left = m_Backend.Make2Operation("implies", left, ParseOr(), offs);
      }
      return left;
    }

    private OclStackElement ParseOr()
    {
      OclStackElement left = ParseAnd();
      while (Peek() == BoldOclLexClass.BoldOclLexTokenOR || Peek() == BoldOclLexClass.BoldOclLexTokenXOR)
      {
        // The name is chosen before Take consumes the token it is read from.
        string opName = Peek() == BoldOclLexClass.BoldOclLexTokenOR ? "or" : "xor";
        int offs = Take().offset();
        left = m_Backend.Make2Operation(opName, left, ParseAnd(), offs);
      }
      return left;
    }

    private OclStackElement ParseAnd()
    {
      OclStackElement left = ParseEquality();
      while (Peek() == BoldOclLexClass.BoldOclLexTokenAND)
      {
        int offs = Take().offset();
        left = m_Backend.Make2Operation("and", left, ParseEquality(), offs);
      }
      return left;
    }

    private OclStackElement ParseEquality()
    {
      OclStackElement left = ParseRelation();
      while (Peek() == BoldOclLexClass.BoldOclLexTokenEqual || Peek() == BoldOclLexClass.BoldOclLexTokenNEqual)
      {
        string opName = Peek() == BoldOclLexClass.BoldOclLexTokenEqual ? "=" : "<>";
        int offs = Take().offset();
        left = m_Backend.Make2Operation(opName, left, ParseRelation(), offs);
      }
      return left;
    }

    private OclStackElement ParseRelation()
    {
      OclStackElement left = ParseAdditive();
      for (;;)
      {
        string opName;
        // Any other token ends the chain, so "a < b < c" parses as (a < b) < c and the relational
        // checks happen later.
        switch (Peek())
        {
          case BoldOclLexClass.BoldOclLexTokenLess: opName = "<"; break;
          case BoldOclLexClass.BoldOclLexTokenGreater: opName = ">"; break;
          case BoldOclLexClass.BoldOclLexTokenLTEqual: opName = "<="; break;
          case BoldOclLexClass.BoldOclLexTokenGTEqual: opName = ">="; break;
          default: return left;
        }
        int offs = Take().offset();
        left = m_Backend.Make2Operation(opName, left, ParseAdditive(), offs);
      }
    }

    private OclStackElement ParseAdditive()
    {
      OclStackElement left = ParseMultiplicative();
      while (Peek() == BoldOclLexClass.BoldOclLexTokenPlus || Peek() == BoldOclLexClass.BoldOclLexTokenMinus)
      {
        // The same shape as the other binary levels: read the name, take the token, then parse the
        // right operand one level up.
        string opName = Peek() == BoldOclLexClass.BoldOclLexTokenPlus ? "+" : "-";
        int offs = Take().offset();
        left = m_Backend.Make2Operation(opName, left, ParseMultiplicative(), offs);
      }
      return left;
    }

    private OclStackElement ParseMultiplicative()
    {
      OclStackElement left = ParseUnary();
      for (;;)
      {
        string opName;
        switch (Peek())
        {
          case BoldOclLexClass.BoldOclLexTokenMult: opName = "*"; break;
          case BoldOclLexClass.BoldOclLexTokenDiv: opName = "/"; break;
          case BoldOclLexClass.BoldOclLexTokenIntDIV: opName = "div"; break;
          case BoldOclLexClass.BoldOclLexTokenMOD: opName = "mod"; break;
          default: return left;
        }
        int offs = Take().offset();
        left = m_Backend.Make2Operation(opName, left, ParseUnary(), offs);
      }
    }

    /// <summary>
    /// not e, -e, or a postfix expression.
    /// </summary>
    private OclStackElement ParseUnary()
    {
      // not and unary minus recurse into ParseUnary, so they stack ("not not a"). They bind
      // tighter than every binary operator: "not a and b" is and(not a, b). They bind looser than
      // postfix: "-a.b" negates a.b.
      if (Peek() == BoldOclLexClass.BoldOclLexTokenNOT)
      {
        int offs = Take().offset();
        return m_Backend.Make1Operation("not", ParseUnary(), offs);
      }
      if (Peek() == BoldOclLexClass.BoldOclLexTokenMinus)
      {
        int offs = Take().offset();
        return m_Backend.MakeUnaryMinus("-", ParseUnary(), offs);
      }
      return ParsePostfix();
    }

    /// <summary>
    /// primary ( (. | -&gt;) featureCall )*
    /// </summary>
    private OclStackElement ParsePostfix()
    {
      // Dot and arrow are both taken and dropped; ParseFeatureCall gets the same context either
      // way.
      OclStackElement context = ParsePrimary();
      while (Peek() == BoldOclLexClass.BoldOclLexTokenDot || Peek() == BoldOclLexClass.BoldOclLexTokenArrow)
      {
        Take();
        context = ParseFeatureCall(context);
      }
      return context;
    }

    #endregion

    #region Primaries

    private OclStackElement ParsePrimary()
    {
      // Captured before any token is taken, so literals carry the offset of their own token.
      int offs = CurrentOffset();
      switch (Peek())
      {
        case BoldOclLexClass.BoldOclLexTokenINTEGER:
          return m_Backend.MakeLiteralInt(new OclStackElement(Take()), offs);
        case BoldOclLexClass.BoldOclLexTokenFLOAT:
          return m_Backend.MakeLiteralFloat(new OclStackElement(Take()), offs);
        case BoldOclLexClass.BoldOclLexTokenDATE:
          return m_Backend.MakeLiteralDate(new OclStackElement(Take()), offs);
        case BoldOclLexClass.BoldOclLexTokenDATETIME:
          return m_Backend.MakeLiteralDateTime(new OclStackElement(Take()), offs);
        case BoldOclLexClass.BoldOclLexTokenTIME:
          return m_Backend.MakeLiteralTime(new OclStackElement(Take()), offs);
        case BoldOclLexClass.BoldOclLexTokenENUMLITERAL:
          return m_Backend.MakeLiteralName(new OclStackElement(Take()), offs);
        case BoldOclLexClass.BoldOclLexTokenStringSt:
          return ParseString();
        case BoldOclLexClass.BoldOclLexTokenLParen:
          {
            Take();
            // The inner part is a full sequence, so "(a; b)" is allowed. ForceParenthesis marks
            // the result so the backend keeps it apart from a surrounding chain.
            OclStackElement inner = ParseSequence();
            Expect(BoldOclLexClass.BoldOclLexTokenRParen, "\")\"");
            return m_Backend.ForceParenthesis(inner);
          }
        case BoldOclLexClass.BoldOclLexTokenIF:
          return ParseIf();
        case BoldOclLexClass.BoldOclLexTokenLET:
          // The let keyword is consumed here; its offset goes to the outermost MakeLet.
          Take();
          return ParseLetBindings(offs);
        case BoldOclLexClass.BoldOclLexTokenBAG:
        case BoldOclLexClass.BoldOclLexTokenSET:
        case BoldOclLexClass.BoldOclLexTokenSEQUENCE:
        case BoldOclLexClass.BoldOclLexTokenCOLLECTION:
          return ParseCollectionLiteral();
        case BoldOclLexClass.BoldOclLexTokenNAME:
          // A name with no preceding dot or arrow is parsed as a feature call with a null context.
          return ParseFeatureCall(null);
        default:
          throw SyntaxError("an expression");
      }
    }

    /// <summary>
    /// StringSt [String] StringEnd; '' has no String token.
    /// </summary>
    private OclStackElement ParseString()
    {
      // The opening quote's offset is kept for the node and for the unterminated-string error,
      // which points there rather than at the cursor.
      int offs = Take().offset();
      OclStackElement body = null;
      if (Peek() == BoldOclLexClass.BoldOclLexTokenString)
        body = new OclStackElement(Take());
      if (Peek() != BoldOclLexClass.BoldOclLexTokenStringEnd)
        throw EBoldOCLAbort.CreateFmt("{0}:Syntax error: unterminated string", offs);
      Take();
      return m_Backend.MakeLiteralString(body, offs);
    }

    /// <summary>
    /// if c then a else b endif
    /// </summary>
    private OclStackElement ParseIf()
    {
      int offs = Take().offset();
      // Each part is a full sequence, delimited only by the keywords that Expect checks in order.
      OclStackElement condition = ParseSequence();
      Expect(BoldOclLexClass.BoldOclLexTokenTHEN, "\"then\"");
      OclStackElement thenPart = ParseSequence();
      Expect(BoldOclLexClass.BoldOclLexTokenELSE, "\"else\"");
      OclStackElement elsePart = ParseSequence();
      Expect(BoldOclLexClass.BoldOclLexTokenENDIF, "\"endif\"");
      return m_Backend.Make3Operation("if", condition, thenPart, elsePart, offs);
    }

    /// <summary>
    /// v [: T] = value (, v [: T] = value)* in body, after "let"; several variables nest one let
    /// in the next.
    /// </summary>
    private OclStackElement ParseLetBindings(int offs)
    {
      SSLexLexeme name = Expect(BoldOclLexClass.BoldOclLexTokenNAME, "a variable name");
      OclStackElement type = null;
      if (Peek() == BoldOclLexClass.BoldOclLexTokenCOLON)
      {
        Take();
        type = ParseTypeSpecifier();
      }
      OclStackElement variable = m_Backend.MakeDeclarator(new OclStackElement(name), type, name.offset());
      Expect(BoldOclLexClass.BoldOclLexTokenEqual, "\"=\"");
      // The value stops at a comma because a comma is no operator at any level. The comma or in
      // then decides how the bindings continue.
      OclStackElement value = ParseSequence();
      OclStackElement body;
      if (Peek() == BoldOclLexClass.BoldOclLexTokenComma)
      {
        Take();
        // Each further binding nests: "let a = 1, b = 2 in a + b" becomes MakeLet(a, 1, MakeLet(b,
        // 2, a + b)). The inner let's offset is that of b.
        body = ParseLetBindings(CurrentOffset());
      }
      else
      {
        Expect(BoldOclLexClass.BoldOclLexTokenIN, "\"in\"");
        body = ParseSequence();
      }
      return m_Backend.MakeLet(variable, value, body, offs);
    }

    /// <summary>
    /// Kind { } | Kind { e, e, ... } | Kind { a .. b }
    /// </summary>
    private OclStackElement ParseCollectionLiteral()
    {
      SSLexLexeme kindToken = Take();
      int offs = kindToken.offset();
      CollectionKind kind;
      // Only Set and Bag are told apart; the Sequence and Collection keywords both give
      // CollectionKind.Sequence.
      if (kindToken.token() == BoldOclLexClass.BoldOclLexTokenSET)
        kind = CollectionKind.Set;
      else if (kindToken.token() == BoldOclLexClass.BoldOclLexTokenBAG)
        kind = CollectionKind.Bag;
      else
        kind = CollectionKind.Sequence;
      OclStackElement collection = m_Backend.MakeCollectionKind(kind, offs);
      Expect(BoldOclLexClass.BoldOclLexTokenLBrace, "\"{\"");
      OclStackElement content;
      // "Set{}" takes no expression; the backend gets an empty list.
      if (Peek() == BoldOclLexClass.BoldOclLexTokenRBrace)
        content = m_Backend.MakeEmptyList();
      else
      {
        OclStackElement first = ParseSequence();
        // A range takes exactly two bounds. "Sequence{1..5}" becomes MakeRange(1, 5) at the offset
        // of "..", and the closing brace must follow.
        if (Peek() == BoldOclLexClass.BoldOclLexTokenDOUBLEDOT)
        {
          int rangeOffs = Take().offset();
          content = m_Backend.MakeRange(first, ParseSequence(), rangeOffs);
        }
        else
        {
          List<OclStackElement> elements = new List<OclStackElement>();
          elements.Add(first);
          while (Peek() == BoldOclLexClass.BoldOclLexTokenComma)
          {
            Take();
            elements.Add(ParseSequence());
          }
          content = MakeList(elements);
        }
      }
      Expect(BoldOclLexClass.BoldOclLexTokenRBrace, "\"}\" or \",\"");
      return m_Backend.MakeLiteralCollection(collection, content, offs);
    }

    /// <summary>
    /// name(::name)* [@time] [[qualifiers]] [(params)], on context (null for none): a call when
    /// parameters follow, else a member (or, with no context, a type or variable name).
    /// </summary>
    private OclStackElement ParseFeatureCall(OclStackElement context)
    {
      SSLexLexeme first = Expect(BoldOclLexClass.BoldOclLexTokenNAME, "a name");
      int offs = first.offset();
      OclStackElement name = ParsePathName(first);
      // Without an @, time and qualifier are elements that hold only the name's offset.
      OclStackElement time = new OclStackElement(offs);
      if (Peek() == BoldOclLexClass.BoldOclLexTokenCommercialAt)
      {
        int timeOffs = Take().offset();
        SSLexLexeme kind = Expect(BoldOclLexClass.BoldOclLexTokenNAME, "a time specifier");
        // The time specifier is one name, wrapped by MakeName and then MakeTimeExpression at the
        // offset of the @.
        time = m_Backend.MakeTimeExpression(m_Backend.MakeName(new OclStackElement(kind), kind.offset()), timeOffs);
      }
      OclStackElement qualifier = new OclStackElement(offs);
      if (Peek() == BoldOclLexClass.BoldOclLexTokenLBrack)
      {
        Take();
        // "[]" gives an empty list; otherwise one or more comma-separated expressions.
        qualifier = Peek() == BoldOclLexClass.BoldOclLexTokenRBrack ? m_Backend.MakeEmptyList() : ParseExpressionList();
        Expect(BoldOclLexClass.BoldOclLexTokenRBrack, "\"]\" or \",\"");
      }
      // Only parentheses make a call: "a.b()" goes to MakeOperation with empty parameters, while
      // "a.b" goes to MakeMember.
      if (Peek() == BoldOclLexClass.BoldOclLexTokenLParen)
      {
        Take();
        OclStackElement parameters = ParseCallParameters();
        Expect(BoldOclLexClass.BoldOclLexTokenRParen, "\")\" or \",\"");
        return m_Backend.MakeOperation(context, name, time, qualifier, parameters, offs);
      }
      return m_Backend.MakeMember(context, name, time, qualifier, offs);
    }

    /// <summary>
    /// The list of names of name(::name)*, first already read.
    /// </summary>
    private OclStackElement ParsePathName(SSLexLexeme first)
    {
      // Never empty: the first name is always added, so MakeList gets at least one item.
      List<OclStackElement> names = new List<OclStackElement>();
      names.Add(m_Backend.MakeName(new OclStackElement(first), first.offset()));
      while (Peek() == BoldOclLexClass.BoldOclLexTokenDOUBLECOLON)
      {
        Take();
        SSLexLexeme part = Expect(BoldOclLexClass.BoldOclLexTokenNAME, "a name");
        names.Add(m_Backend.MakeName(new OclStackElement(part), part.offset()));
      }
      return MakeList(names);
    }

    /// <summary>
    /// [v [: T] |] [e, e, ...] inside the parentheses of a call.
    /// </summary>
    private OclStackElement ParseCallParameters()
    {
      int offs = CurrentOffset();
      OclStackElement declaratorName = null;
      OclStackElement declaratorType = null;
      // Two-token lookahead separates an iterator declarator from an argument that starts with a
      // name. In "select(x | x > 1)" the next token is a bar; in "select(x > 1)" it is >, so x is
      // parsed as an expression.
      if (Peek() == BoldOclLexClass.BoldOclLexTokenNAME
        && (PeekAt(1) == BoldOclLexClass.BoldOclLexTokenBAR || PeekAt(1) == BoldOclLexClass.BoldOclLexTokenCOLON))
      {
        declaratorName = new OclStackElement(Take());
        if (Peek() == BoldOclLexClass.BoldOclLexTokenCOLON)
        {
          Take();
          declaratorType = ParseTypeSpecifier();
        }
        Expect(BoldOclLexClass.BoldOclLexTokenBAR, "\"|\"");
      }
      OclStackElement parameters;
      // "()" gives an empty list, but after a declarator a body is required: "select(x | )" fails
      // in ParsePrimary with "expected an expression".
      if (declaratorName == null && Peek() == BoldOclLexClass.BoldOclLexTokenRParen)
        parameters = m_Backend.MakeEmptyList();
      else
        parameters = ParseExpressionList();
      return m_Backend.MakeFeatureCall(declaratorName, declaratorType, parameters, offs);
    }

    /// <summary>
    /// e (, e)*
    /// </summary>
    private OclStackElement ParseExpressionList()
    {
      List<OclStackElement> items = new List<OclStackElement>();
      // At least one item is always parsed, which MakeList relies on.
      items.Add(ParseSequence());
      while (Peek() == BoldOclLexClass.BoldOclLexTokenComma)
      {
        Take();
        items.Add(ParseSequence());
      }
      return MakeList(items);
    }

    /// <summary>
    /// A declared type: a type name (path), Kind(T), or enum{...} (which the backend does not
    /// implement). A collection type is given as its element type's path: the declarations that
    /// take types (let, loop variables) do not use it further.
    /// </summary>
    private OclStackElement ParseTypeSpecifier()
    {
      // Offset of the specifier's first token, used for every node built here.
      int offs = CurrentOffset();
      switch (Peek())
      {
        case BoldOclLexClass.BoldOclLexTokenENUM:
          Take();
          // Only the enum keyword is consumed here; no brace after it is read at this point.
          return m_Backend.MakeSimpleEnumType(new OclStackElement(offs), offs);
        case BoldOclLexClass.BoldOclLexTokenBAG:
        case BoldOclLexClass.BoldOclLexTokenSET:
        case BoldOclLexClass.BoldOclLexTokenSEQUENCE:
        case BoldOclLexClass.BoldOclLexTokenCOLLECTION:
          {
            Take();
            Expect(BoldOclLexClass.BoldOclLexTokenLParen, "\"(\"");
            // The recursion unwraps every level: "Set(Bag(Integer))" returns the same path element
            // as "Integer" alone.
            OclStackElement elementType = ParseTypeSpecifier();
            Expect(BoldOclLexClass.BoldOclLexTokenRParen, "\")\"");
            return elementType;
          }
        default:
          {
            SSLexLexeme first = Expect(BoldOclLexClass.BoldOclLexTokenNAME, "a type");
            return m_Backend.MakeSimplePath(ParsePathName(first), offs);
          }
      }
    }

    /// <summary>
    /// Builds a list from parsed items the way the actions expect, right to left.
    /// </summary>
    private OclStackElement MakeList(List<OclStackElement> items)
    {
      // Callers always pass at least one item. For [a, b, c], the list starts as MakeList(c), then
      // PushList adds b and then a in front, so the items stay in source order.
      int last = items.Count - 1;
      OclStackElement list = m_Backend.MakeList(items[last], items[last].Offset);
      for (int i = last - 1; i >= 0; i--)
        list = m_Backend.PushList(items[i], list, items[i].Offset);
      return list;
    }

    #endregion
  }
}
