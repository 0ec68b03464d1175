// Heaviside Creations のフレームワーク (HeavisideCreations.StateMachine.IState) のスタンドインです。
namespace HeavisideCreations.StateMachine
{
    /// <summary>
    /// ステートマシンのステートです。
    /// </summary>
    public interface IState
    {
        bool IsFinished { get; }

        void Update(float deltaSeconds);
    }
}
