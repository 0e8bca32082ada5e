using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;

namespace Eco.Wcf.Common
{
  /// <summary>
  /// Serializes the persistence calls' messages with the types of KnownTypesHelper added to those
  /// the contract declares (a runtime that leaves service known types out still gets them), keeping
  /// shared objects shared and taking datablocks of any size.
  /// </summary>
  public class EcoWCFPMapperSerializerOperationBehaviour : DataContractSerializerOperationBehavior
  {
    public EcoWCFPMapperSerializerOperationBehaviour(OperationDescription operation)
      : base(operation)
    {
    }

    public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
    {
      return CreateSerializer(type, new XmlDictionary().Add(name), new XmlDictionary().Add(ns), knownTypes);
    }

    public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
    {
      List<Type> types = new List<Type>(KnownTypesHelper.GetKnownTypes(null));
      if (knownTypes != null)
        types.AddRange(knownTypes);
      return new DataContractSerializer(type, name, ns, types, int.MaxValue, false, true, null);
    }

    /// <summary>
    /// Puts this behaviour in place of the data contract serializer behaviour of each operation of
    /// the contract; call it before a channel or host is opened on the contract.
    /// </summary>
    public static void SetDataContractSerializerBehavior(ContractDescription contractDescription)
    {
      foreach (OperationDescription operation in contractDescription.Operations)
      {
        operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
        operation.Behaviors.Add(new EcoWCFPMapperSerializerOperationBehaviour(operation));
      }
    }
  }
}
