// Stand-in for Unity's events (UnityEngine.Events): listeners added and called in order.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        /// <summary>
        /// Only listeners added in code are called here; Unity's UnityEvent also calls the
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            if (calls != null)
            {
                calls();
            }
        }
    }

    public class UnityEvent<T0, T1>
    {
        private UnityAction<T0, T1> calls;

        public void AddListener(UnityAction<T0, T1> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            if (calls != null)
            {
                calls(arg0, arg1);
            }
        }
    }
}
