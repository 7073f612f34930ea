// The consent check's answer for the player's country.
public class LocalGdpr {

    public struct GdprCountry {
        public bool isSpecial;
    }
}
