// A stand-in for the model editor that hosts the documentation plug-in (002): named trees over the
// objects of an EcoSpace. A definition has a line per node, "Tree.Class: child; child", each child an
// OCL expression on an object of that class (or a subclass) giving the objects below it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Tree
{
  public class EcoTreeDefinition
  {
    Dictionary<string, Dictionary<IClass, string[]>> m_Trees;

    public void LoadFromString(IEcoTypeSystem typeSystem, string definition)
    {
      m_Trees = new Dictionary<string, Dictionary<IClass, string[]>>();
      foreach (string line in definition.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
      {
        int dot = line.IndexOf('.'), colon = line.IndexOf(':');
        string tree = line.Substring(0, dot).Trim(), className = line.Substring(dot + 1, colon - dot - 1).Trim();
        IClass umlClass = typeSystem.GetClassifierByName(className) as IClass;
        if (umlClass == null)
          throw new ArgumentException("Tree " + tree + " names no class " + className);
        if (!m_Trees.ContainsKey(tree))
          m_Trees[tree] = new Dictionary<IClass, string[]>();
        m_Trees[tree][umlClass] = line.Substring(colon + 1).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
      }
    }

    /// <summary>
    /// Walks the named tree from each root: an object whose class has a node in the tree gets an
    /// element from makeNode (given the parent's element), then its attributes through addAttributes,
    /// then its children under it; other objects are left out with what is below them.
    /// </summary>
    public void WalkNamedTree(IEnumerable roots, string treeName, object usercontext, Action<IObject, object> addAttributes, Func<IObject, object, object> makeNode)
    {
      foreach (object root in roots)
        Walk(root is IObject ? (IObject)root : ((IEcoObject)root).AsIObject(), m_Trees[treeName], usercontext, addAttributes, makeNode);
    }

    public void WalkNamedTree(IObject root, string treeName, object usercontext, Action<IObject, object> addAttributes, Func<IObject, object, object> makeNode)
    {
      WalkNamedTree(new[] { root }, treeName, usercontext, addAttributes, makeNode);
    }

    void Walk(IObject obj, Dictionary<IClass, string[]> tree, object usercontext, Action<IObject, object> addAttributes, Func<IObject, object, object> makeNode)
    {
      IClass umlClass = obj.UmlClass;
      while (umlClass != null && !tree.ContainsKey(umlClass))
        umlClass = umlClass.SuperClass;
      if (umlClass == null)
        return;
      object node = makeNode(obj, usercontext);
      addAttributes(obj, node);
      IOclService ocl = obj.ServiceProvider.GetEcoService<IOclService>();
      foreach (string child in tree[umlClass])
      {
        IElement result = ocl.Evaluate(obj, child);
        if (result.AsObject != null)
          foreach (IObject c in result.GetAsCollection().OfType<IObject>())
            Walk(c, tree, node, addAttributes, makeNode);
      }
    }
  }
}
