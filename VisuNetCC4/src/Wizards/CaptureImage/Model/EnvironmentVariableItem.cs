namespace VisuNetCC4.Wizards.CaptureImage.Model
{
    /// <summary>
    /// A placeholder of the image name pattern, with the value it has for the first device.
    /// </summary>
    public class EnvironmentVariableItem
    {
        public string VariableName { get; set; }

        public string VariableValue { get; set; }
    }
}
