/// <summary>
/// A state machine: m_State is the state, and each state keeps its own step in Content[state].ST.
/// </summary>
public class GameState
{
    public class StateContent
    {
        public int ST;

        public void AddST()
        {
            ST++;
        }
    }

    public int m_State;
    public StateContent[] Content = new StateContent[0];

    public void InitState(int max)
    {
        Content = new StateContent[max];
        for (int i = 0; i < max; i++)
        {
            Content[i] = new StateContent();
        }
        m_State = 0;
    }

    public void SetState(int st)
    {
        SetState(st, 0);
    }

    public void SetState(int st, int sub)
    {
        m_State = st;
        Content[st].ST = sub;
    }
}
