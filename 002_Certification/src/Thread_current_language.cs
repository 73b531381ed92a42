/// <summary>
/// Keeps a language string for each thread, starting as null, through one shared ThreadLocal whose
/// instances are never shared across threads.
/// </summary>
internal class Thread_current_language {
    public string m_current_language;

    public Thread_current_language()
    {
        m_current_language = null;
    }
    public static Thread_current_language create_object()
    {
        return new Thread_current_language();
    }
    /// <summary>
    /// ThreadLocal calls create_object the first time each thread reads Value, so every thread
    /// lazily gets its own fresh instance.
    /// </summary>
    public static System.Threading.ThreadLocal<Thread_current_language> s_pThreadLocal = new System.Threading.ThreadLocal<Thread_current_language>(create_object);
}
