// Heaviside Creations のフレームワーク (HeavisideCreations.Message.LanguageCode) のスタンドインです。
namespace HeavisideCreations.Message
{
    public enum LanguageCode
    {
        Japanese = 0,
        English = 1,
    }
}
