/// <summary>
/// Plain singleton: the one instance is made with new T() the first time Instance is read.
/// </summary>
public class CSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }
}
