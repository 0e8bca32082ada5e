/*
 * Wraps one OCL constraint expression bound to a model object. IsValid gets the OCL service from
 * the object's service provider and evaluates Expression against Instance on every read, with no
 * caching.
 */
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;

namespace ValvoTix.EcoExtensions.Validation
{
	public class Constraint : IConstraint
	{
		IObject  instance;
		string   name;
		string   expression;

		public IObject Instance
		{ 
			get { return instance; }
			set { instance = value; }
		}

		public string Name 
		{
			get { return name; }
			set { name = value; }
		}

		public string Expression 
		{
			get { return expression; }
			set { expression = value; }
		}

		public bool IsValid 
		{
			get  
			{ 
				IOclService oclEvaluator = (IOclService) Instance.ServiceProvider.GetEcoService(typeof(IOclService));

				IElement result = oclEvaluator.EvaluateAndSubscribe(Instance, Expression, (ISubscriber) null, (ISubscriber) null);
				// A result that is not a boolean throws on this cast.
				return (bool) result.AsObject; 
			}
		}
	}
}
