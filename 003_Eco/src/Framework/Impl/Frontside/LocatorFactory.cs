/*
 * Creates DefaultFrontsideLocator instances owned by LocatorOwner, either bare or bound to an
 * existing loopback object.
 */
using System;
using Eco.ObjectImplementation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
   public class LocatorFactory
   {
      private object m_LocatorOwner;

      public object LocatorOwner
      {
         get { return m_LocatorOwner; }
         set { m_LocatorOwner = value; }
      }
      public CacheLocator CreateLocator(IClass umlClass)
      {
         return new DefaultFrontsideLocator(LocatorOwner, umlClass);
      }
      public CacheLocator CreateLocator(IClass umlClass, ILoopBack loopback)
      {
         // The loopback must be an instance of the class's .NET type, or an ArgumentException is
         // thrown. The locator and the loopback are then linked both ways when the loopback
         // implements ILoopBack2.
         if (!umlClass.ObjectType.IsInstanceOfType(loopback))
            throw new ArgumentException(string.Format("Object of type {0} does not inherit from type {1}", loopback.GetType().Name, umlClass.ObjectType.FullName));
         DefaultFrontsideLocator result = new DefaultFrontsideLocator(LocatorOwner, umlClass);
         result.LoopBack = loopback;
         ILoopBack2 loopback2 = loopback as ILoopBack2;
         if (loopback2 != null)
            loopback2.SetContent(result);
         return result;
      }

   }

}
