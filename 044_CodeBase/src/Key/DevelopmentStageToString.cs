namespace Key
{
    /// <summary>
    /// The text a development stage is shown with in messages: the stage's name.
    /// </summary>
    public static class DevelopmentStageToString
    {
        public static string ToString(DevelopmentStage stage)
        {
            return stage.ToString();
        }
    }
}
