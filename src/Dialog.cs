/// <summary>
/// Holds the background panel, text label and character image that make up one dialog box.
/// </summary>
public class Dialog
{
    public EvilGuiPanel backGround;
    public EvilGuiLabel dialog;
    public EvilGuiImage character;

    public Dialog()
    {
    }
}
