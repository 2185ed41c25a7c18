/*
 * Holds graph nodes with float priorities in an unsorted list: Enqueue appends, and Dequeue scans
 * every entry for the lowest priority and removes it, so each removal takes time linear in Count.
 * Dequeue on an empty queue throws when it reads element 0.
 */
using System.Collections.Generic;

public class AStarPriorityQueue
{
    private class Tuple
    {
        public GraphNode Item1;
        public float Item2;

        public Tuple(GraphNode item1, float item2)
        {
            Item1 = item1;
            Item2 = item2;
        }
    };

    private List<Tuple> elements = new List<Tuple>();
    public int Count { get { return elements.Count; } }

    public void Enqueue(GraphNode item, float priority)
    {
        elements.Add(new Tuple(item, priority));
    }

    public GraphNode Dequeue()
    {
        int bestIndex = 0;

        for (int i = 0; i < elements.Count; i++)
        {
            // Strict less-than keeps the earliest-added entry among equal priorities.
            if (elements[i].Item2 < elements[bestIndex].Item2)
            {
                bestIndex = i;
            }
        }

        GraphNode result = elements[bestIndex].Item1;
        elements.RemoveAt(bestIndex);
        return result;
    }

    public void Clear()
    {
        elements.Clear();
    }
};
