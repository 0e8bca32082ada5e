/*
 * Defines the OCL lexer class on top of the SSLex base. Besides passing a table and a consumer to
 * SSLex, it only publishes integer constants. Two of them identify lexer expression states: 0 for
 * the main expression and 1 for string literals. The rest, numbered consecutively from 53 to 106,
 * identify token kinds: literals, names, brackets, comparison and arithmetic operators, navigation
 * symbols, keywords, collection kinds and string parts.
 */
namespace Eco.Ocl.ParserCore
{
    public sealed class BoldOclLexClass : SSLex
    {
        /// <summary>
        /// Expression-state ids, kept apart from the token codes below.
        /// </summary>
        public const int BoldOclLexExprMain = 0;

        public const int BoldOclLexExprStringLiteral = 1;

        /// <summary>
        /// Token codes run without gaps from 53 to 106. Because these are const fields, their
        /// values are copied into any code compiled against them, so renumbering requires
        /// rebuilding every user.
        /// </summary>
        public const int BoldOclLexTokenINTEGER = 53;

        public const int BoldOclLexTokenFLOAT = 54;

        public const int BoldOclLexTokenNAME = 55;

        public const int BoldOclLexTokenENUMLITERAL = 56;

        public const int BoldOclLexTokenDATE = 57;

        public const int BoldOclLexTokenTIME = 58;

        public const int BoldOclLexTokenDATETIME = 59;

        public const int BoldOclLexTokenStringSt = 60;

        public const int BoldOclLexTokenLBrack = 61;

        public const int BoldOclLexTokenRBrack = 62;

        public const int BoldOclLexTokenLParen = 63;

        public const int BoldOclLexTokenRParen = 64;

        public const int BoldOclLexTokenLBrace = 65;

        public const int BoldOclLexTokenRBrace = 66;

        public const int BoldOclLexTokenGreater = 67;

        public const int BoldOclLexTokenLess = 68;

        public const int BoldOclLexTokenEqual = 69;

        public const int BoldOclLexTokenGTEqual = 70;

        public const int BoldOclLexTokenLTEqual = 71;

        public const int BoldOclLexTokenNEqual = 72;

        public const int BoldOclLexTokenPlus = 73;

        public const int BoldOclLexTokenMinus = 74;

        public const int BoldOclLexTokenMult = 75;

        public const int BoldOclLexTokenDiv = 76;

        public const int BoldOclLexTokenDot = 77;

        public const int BoldOclLexTokenArrow = 78;

        public const int BoldOclLexTokenComma = 79;

        public const int BoldOclLexTokenCommercialAt = 80;

        /// <summary>
        /// Keyword tokens follow the symbol tokens in the same numbering.
        /// </summary>
        public const int BoldOclLexTokenIF = 81;

        public const int BoldOclLexTokenLET = 82;

        public const int BoldOclLexTokenIN = 83;

        public const int BoldOclLexTokenTHEN = 84;

        public const int BoldOclLexTokenELSE = 85;

        public const int BoldOclLexTokenENDIF = 86;

        public const int BoldOclLexTokenENUM = 87;

        public const int BoldOclLexTokenBAR = 88;

        public const int BoldOclLexTokenDOUBLECOLON = 89;

        public const int BoldOclLexTokenDOUBLEDOT = 90;

        public const int BoldOclLexTokenCOLON = 91;

        public const int BoldOclLexTokenASSIGN = 92;

        public const int BoldOclLexTokenSTMTSEPARATOR = 93;

        /// <summary>
        /// Collection-kind keywords occupy 94 to 97.
        /// </summary>
        public const int BoldOclLexTokenBAG = 94;

        public const int BoldOclLexTokenSET = 95;

        public const int BoldOclLexTokenSEQUENCE = 96;

        public const int BoldOclLexTokenCOLLECTION = 97;

        public const int BoldOclLexTokenIntDIV = 98;

        public const int BoldOclLexTokenMOD = 99;

        public const int BoldOclLexTokenAND = 100;

        public const int BoldOclLexTokenOR = 101;

        public const int BoldOclLexTokenNOT = 102;

        public const int BoldOclLexTokenXOR = 103;

        public const int BoldOclLexTokenIMPLIES = 104;

        /// <summary>
        /// Together with StringSt at 60, these two codes make up the string-token group.
        /// </summary>
        public const int BoldOclLexTokenString = 105;

        public const int BoldOclLexTokenStringEnd = 106;

        /// <summary>
        /// Holds no state of its own; the table and consumer go straight to SSLex.
        /// </summary>
        public BoldOclLexClass(SSLexTable q_table, SSLexConsumer q_consumer) : base(q_table, q_consumer) { }
    }
}
