/*
 * Defines the two environment values, Sandbox and Production, for SDK setup.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    };
}
