/*
 * Runs three initialization stages over a graph of initializers. Each stage first calls every
 * parent, depth first, and then the instance's own hook. A per-stage flag makes each stage run at
 * most once per instance, so a parent shared by several children does its work once. The stages
 * are independent, and nothing here requires merging to happen before startup.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
    public abstract class EllemexWpfInitializerBase : IEllemexWpfInitializer
    {
        protected abstract IEnumerable<Lazy<IEllemexWpfInitializer>> Parents
        {
            get;
        }

        protected virtual void OnMergeGlobalDictionaries()
        {
        }

        protected virtual void OnStartupImpl()
        {
        }

        protected virtual void OnExitImpl()
        {
        }

        public void MergeGlobalDictionaries()
        {
            if (areDictionariesMerged)
                return;

            // Reading Value builds a lazily created parent on first use.
            if (Parents != null)
                foreach (var vi in Parents)
                    vi.Value.MergeGlobalDictionaries();

            OnMergeGlobalDictionaries();

            // The flag is set only after the hook returns, so a throwing hook leaves the stage
            // open and a later call runs it again.
            areDictionariesMerged = true;
        }

        public void OnStartup()
        {
            if (isStarted)
                return;

            if (Parents != null)
                foreach (var vi in Parents)
                    vi.Value.OnStartup();

            OnStartupImpl();

            isStarted = true;
        }

        public void OnExit()
        {
            if (isExited)
                return;

            if (Parents != null)
                foreach (var vi in Parents)
                    vi.Value.OnExit();

            OnExitImpl();

            isExited = true;
        }

        private bool areDictionariesMerged;
        private bool isStarted;
        private bool isExited;
    }

    /// <summary>
    /// Has no parents and keeps the empty hooks, so every stage does nothing.
    /// </summary>
    public class NullInitializer : EllemexWpfInitializerBase
    {
        protected override IEnumerable<Lazy<IEllemexWpfInitializer>> Parents
        {
            get
            {
                return new Lazy<IEllemexWpfInitializer>[0];
            }
        }
    }
}
