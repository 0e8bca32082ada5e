/*
 * Renders an OCL node tree as text for inspection: binary operations appear infix inside
 * parentheses, integer literals as their value, and every other node as the placeholder "X".
 */
namespace BoldOclParserCoreBackend.Units
{
	using Eco.Ocl.Impl;	
	public class BoldOclParserCoreBackend
	{

		public static string PrintExpr(OclNode node)
		{
			string output = "";

			if (node is OclOperation)
			{

				OclOperation op = (OclOperation)node;

				// Operations with any other number of arguments print only their name, and their
				// arguments are not visited.
				if (op.Args.Count() == 2)
				{
					output += '(';
					output += PrintExpr(op.Args[0]);
					output += op.OperationName;
					output += PrintExpr(op.Args[1]);
					output += ')';
				}
				else
				{
					output += "[op: " + op.OperationName + ']';
				}
			}
			else

			if (node is TBoldOclIntLiteral)
			{
                output = ((TBoldOclIntLiteral)node).IntValue.ToString();
			}
			else
				output = "X";

			return output;

		}
	}
}
