// align del dialogo nella dialogDisplay, standard è a sinistra
public enum DialogBoxAlign{
	left,right
}
