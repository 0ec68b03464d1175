namespace Fensalix.Character
{
    /// <summary>
    /// 会話の舞台でのキャラクターの位置です。
    /// </summary>
    /// <param name="Name">位置の名前</param>
    public readonly record struct CharacterPosition(string Name);
}
