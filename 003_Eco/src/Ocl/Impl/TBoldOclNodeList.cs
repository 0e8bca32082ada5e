namespace Eco.Ocl.Impl
{
  using System.Collections.Generic;

  /// <summary>
  /// An ordered list of expression nodes: the arguments of an operation, the elements of a
  /// collection literal or the qualifiers of a member. Slots may hold null (an operation with no
  /// explicit source has null as its first argument until the checker fills it in).
  /// </summary>
  public class TBoldOclNodeList
  {
    private List<OclNode> m_Nodes = new List<OclNode>();

    public void Add(OclNode node)
    {
      m_Nodes.Add(node);
    }

    public int Count()
    {
      return m_Nodes.Count;
    }

    public OclNode this[int index]
    {
      get { return m_Nodes[index]; }
      set { m_Nodes[index] = value; }
    }

    /// <summary>
    /// Removes the node at index; the following nodes move down one slot.
    /// </summary>
    public void Delete(int index)
    {
      m_Nodes.RemoveAt(index);
    }

    public void Clear()
    {
      m_Nodes.Clear();
    }
  }
}
