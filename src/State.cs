/// <summary>
/// Named state that carries delegate hooks for begin and per-frame update, plus an end hook that
/// receives the next state and returns a bool.
/// </summary>
public class State
{
    public delegate void StateBegin();
    public delegate bool StateEnded(State newstate);
    public delegate void StateUpdate();

    private readonly string name;
    public State(string name)
    {
        this.name = name;
    }
    

    public StateUpdate Update;
    public StateBegin OnStateBegin;
    public StateEnded OnStateEnded;

    public string Name 
    {
        get { return name; }
    }
}
