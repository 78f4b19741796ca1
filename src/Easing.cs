public static class Easing
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutCubic,
        EaseOutBack
    }

    // Eased progress for t in [0,1]: 0 at the start, 1 at the end (EaseOutBack overshoots on the way).
    public static float Ease(EaseType easeType, float t)
    {
        switch (easeType)
        {
            case EaseType.EaseInQuad:
                return t * t;
            case EaseType.EaseOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.EaseOutBack:
                const float overshoot = 1.70158f;
                var u = t - 1f;
                return 1f + (overshoot + 1f) * u * u * u + overshoot * u * u;
            default:
                return t;
        }
    }
}
