namespace JellyTools
{
    public static class JellyTweenUtil
    {
        // Tween data targets are local positions.
        public static void Play(MoveTween tween, VectorTweenData data)
        {
            tween.Play(data.Target, data.Time, data.EaseType, 0f, true);
        }
    }
}
