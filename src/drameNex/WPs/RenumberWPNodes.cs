/*
 * Assigns each visited tree node its position among the nodes at its level, writing it to the
 * form's tlcObjPos column, by keeping one running counter per depth. Visiting a node bumps its
 * level's counter and zeroes every deeper counter, so when parents come before their children the
 * numbering restarts under each parent: levels 0,1,1,0,1 get positions 1,1,2,2,1.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace drameNex
{
    /// <summary>
    /// Re-numbers WP nodes
    /// </summary>

    public class RenumberWPNodes : TreeListOperation
    {
        private WBSEditFrm m_WBSEditFrm;

        private int fMaxLevels = 5;
        private int fCntr = 0;

        /// <summary>
        /// Holds one counter per tree level and is indexed by node.Level, starting with fMaxLevels
        /// slots.
        /// </summary>
        private int[] fLvlPos = null;

        public RenumberWPNodes(WBSEditFrm frm)
        {
            m_WBSEditFrm = frm;

            fLvlPos = new int[fMaxLevels];
            for (int j = 0; j < fMaxLevels; j++)
                fLvlPos[j] = 0;
        }

        public override void Execute(TreeListNode node)
        {
            // Grows the counter array by ten when a node sits at or below its capacity, keeping
            // the old counts and zeroing the new slots: a level-5 node with 5 slots yields 15
            // slots.
            if (node.Level >= fMaxLevels)
            {
                int[] OldArr = new int[fMaxLevels];
                for (int j = 0; j < OldArr.Length; j++)
                    OldArr[j] = fLvlPos[j];
                fLvlPos = null;

                fMaxLevels += 10;
                       
                fLvlPos = new int[fMaxLevels];
                for (int j = 0; j < OldArr.Length; j++)
                    fLvlPos[j] = OldArr[j];
                for (int j = OldArr.Length; j < fLvlPos.Length; j++)
                    fLvlPos[j] = 0;
                OldArr = null;
            }

            fCntr++;
            fLvlPos[node.Level]++;

            // Zeroing the deeper levels makes the next child visited under this node start again
            // at 1.
            for (int j = node.Level + 1; j < fMaxLevels; j++)
                fLvlPos[j] = 0;

            // Writes the value only when it differs, so nodes already in place are not edited; a
            // null cell converts to 0 and is therefore rewritten.
            if (Convert.ToInt32(node.GetValue(m_WBSEditFrm.tlcObjPos)) != fLvlPos[node.Level])
                node.SetValue(m_WBSEditFrm.tlcObjPos, fLvlPos[node.Level]);

            node.TreeList.EndCurrentEdit();
        }
    }
}
