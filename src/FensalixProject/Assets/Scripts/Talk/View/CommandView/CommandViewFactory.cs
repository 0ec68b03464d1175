/*
 * Creates the concrete command views behind their interfaces; each call returns a new instance
 * with its own fields and its own cancellation token.
 */
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{

    /// <summary>
    /// CommandViewの生成を担当します
    /// </summary>
    public static class CommandViewFactory
    {
        public static IPlayBgmCommandView CreatePlayBgmCommandView()
        {
            return new PlayBgmCommandView();
        }

        public static IBackgroundImageView CreateBackgroundImageView()
        {
            return new BackgroundImageView();
        }

        public static IChangeCameraFovCommandView CreateChangeCameraFovCommandView()
        {
            return new ChangeCameraFovCommandView();
        }
    }
}
