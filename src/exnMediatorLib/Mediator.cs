/*
 * Routes project actions to handlers: each MediatorIntfc keeps the MediatorBase it was built with
 * and is registered under action ids, and Exec looks an id up and hands the action and its
 * parameters to that handler's IntfcExec.
 */
using System.Collections.Generic;

using ILVSLib;

namespace exnMediatorLib
{
    // hands each action on to the interface registered for it
    public class MediatorBase
    {
        readonly Dictionary<ProjMdtrActions, MediatorIntfc> m_Intfcs = new Dictionary<ProjMdtrActions, MediatorIntfc>();

        public void Register(ProjMdtrActions actionId, MediatorIntfc intfc)
        {
            // Registering an id again replaces its earlier handler instead of throwing.
            m_Intfcs[actionId] = intfc;
        }

        public object Exec(ProjMdtrActions actionId, object prms, bool mustBeHandled)
        {
            MediatorIntfc intfc;
            if (m_Intfcs.TryGetValue(actionId, out intfc))
                return intfc.IntfcExec(actionId, prms);
            // With no handler, mustBeHandled sends a message naming the action to
            // ilLIB.ThrowExceptionSNH; otherwise null is returned.
            if (mustBeHandled)
                ilLIB.ThrowExceptionSNH("No handler for " + actionId);
            return null;
        }
    }

    public abstract class MediatorIntfc
    {
        protected MediatorIntfc(MediatorBase mediatorBase)
        {
            Mediator = mediatorBase;
        }

        protected MediatorBase Mediator { get; private set; }

        public abstract object IntfcExec(ProjMdtrActions actionId, object prms);
    }
}
