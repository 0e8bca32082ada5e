/*
 * Keeps EcoSpacePart objects in insertion order and activates or deactivates them all together in
 * that order. Duplicates are allowed, so a part added twice is activated twice, and Remove drops
 * only its first occurrence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Eco.Framework
{
  public class EcoSpacePartList
  {
    private List<EcoSpacePart> m_List = new List<EcoSpacePart>();

    public void Add(EcoSpacePart part)
    {
      m_List.Add(part);
    }

    public void Remove(EcoSpacePart part)
    {
      m_List.Remove(part);
    }

    public bool Contains(EcoSpacePart part)
    {
      return m_List.Contains(part);
    }

    public void Activate()
    {
      foreach (EcoSpacePart part in m_List)
        part.Activate();
    }

    public void Deactivate()
    {
      foreach (EcoSpacePart part in m_List)
        part.Deactivate();
    }
  }
}
