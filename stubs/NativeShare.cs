// Stand-in for the NativeShare plugin: the device's share sheet, printed.
public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        StandIn.Engine.Print("device: share " + body);
    }
}
