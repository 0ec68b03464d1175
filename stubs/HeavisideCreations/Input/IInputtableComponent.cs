// Heaviside Creations のフレームワーク (HeavisideCreations.Input.IInputtableComponent) のスタンドインです。
namespace HeavisideCreations.Input
{
    /// <summary>
    /// GameObject に付けて入力を受けるコンポーネントです。
    /// </summary>
    public interface IInputtableComponent
    {
        ProcessInputHandler ProcessInput { get; set; }

        bool IsInputEnabled { get; set; }
    }
}
