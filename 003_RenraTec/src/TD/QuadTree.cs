using System.Collections.Generic;
using System.Drawing;

namespace RenraTec.TD
{
    /// <summary>
    /// Base for a quad tree. A subclass must set Root before any method is called, because every
    /// call is passed to Root.
    /// </summary>
    public abstract class QuadTree<T> where T : Quad
    {

        protected QuadTreeNode<T> Root { get; set; }

        // Traverse all nodes in Quadtree
        public delegate void QTAction(QuadTreeNode<T> obj);
        /// <summary>
        /// Visits the whole tree starting at Root.
        /// </summary>
        public void ForEach(QTAction action)
        {
            Root.ForEach(action);
        }

        /// <summary>
        /// QueryQuads 
        /// </summary>
        /// <param name="viewCenter">View center to query from</param>
        /// <param name="depth">Depth queried</param>
        /// <param name="queryWidth">Viewable width that is queried in defined units</param>
        /// <param name="renderSubLevels">Render subLevel tiles</param>
        /// <returns>List of objects found in the query</returns>
        public List<QuadTreeNode<T>> QueryQuads(PointF viewCenter, int depth, float queryWidth, bool renderSubLevels = true)
        {
            return Root.QueryQuads(viewCenter, depth, queryWidth, renderSubLevels);
        }

        /// <summary>
        /// ReleaseUnusedResources recursive method that calls release ReleaseResources in each node of the tree
        /// </summary>
        public void ReleaseUnusedResources()
        {            
            Root.ReleaseUnusedResources();
        }

        /// <summary>
        /// ReleaseResources recursive method that calls release ReleaseResources in each node of the tree
        /// </summary>
        public void ReleaseResources()
        {
            Root.ReleaseResources();
        }
    }

    public abstract class QuadTreeNode<T> where T : Quad
    {

        /// <summary>
        /// Capacity 4 matches a split into four quadrants. TileTreeNode.HasSubNodes counts on
        /// exactly four children.
        /// </summary>
        protected List<QuadTreeNode<T>> SubNodes = new List<QuadTreeNode<T>>(4);
        public QuadTreeNode(T value)
        {
            Value = value;
        }
        public T Value { get; set; }

        public void ForEach(QuadTree<T>.QTAction action)
        {
            // Pre-order: the action sees a node before any of its children.
            action(this);
            foreach (QuadTreeNode<T> child in SubNodes)
            {
                child.ForEach(action);
            }
        }
        public abstract List<QuadTreeNode<T>> QueryQuads(PointF viewCenter, int depth, float queryWidth, bool renderSubLevels = true);

        /// <summary>
        /// ReleaseUnusedResources - abstract implementation for releasing resources not used recently
        /// </summary>
        public abstract void ReleaseUnusedResources();


        /// <summary>
        /// ReleaseResources - abstract implementation for releasing resources 
        /// </summary>
        public abstract void ReleaseResources();
        
    }
    /// <summary>
    /// The tree starts with a single node, tile (0,0) at level 0. Deeper nodes are created lazily
    /// as queries reach them.
    /// </summary>
    public class TileTree<T> : QuadTree<T> where T : Quad, new()
    {
        public TileTree(TileTreeOptions options)
        {
            Root = new TileTreeNode<T>(options,0, 0, 0);
        }

    }
}
