// Requires splitting in 2 interfaces. One for MainInterface and one for Scorekeepeing
// this is not done, because we didn't had the time.
namespace SelbeRio.Interface.CapitolInterface
{
    /// <summary>
    /// Tipuri de elemente
    /// </summary>
    public enum CapElementType
    {
        /// <summary>
        /// LESSON is 0 and GAME is 1. An element is identified by type together with ID, since a
        /// lesson and a game can share one ID. Compare both, or use isSameElementMetadata.
        /// </summary>
        LESSON,
        GAME
    }

    /// <summary>
    /// Interface (fara parinte) pentru un element in Capitol (Lectie sau Joc). In principiu interfata pentru clasa abstracta
    /// LessonButton. In mai mult interfata poate fi instantiata pentru fiecare element (scena) dintr-un build.
    /// In cazul asta nu are score, doar tip si id.
    /// </summary>
    public interface IElement
    {
        /// <summary>
        /// Returneaza tipul elementului
        /// </summary>
        /// <returns></returns>
        CapElementType getElementType();


        /// <summary>
        /// Returneaza id-ul capitolului, necesar pentru interpretarea corecta a
        /// Lectie.getElementID() == Joc.getElementID() (de exemplu mix De doua Scene scor sau lectie...eroare)
        /// 
        /// Atentie, id-urile incep de la 0!
        /// </summary>
        /// <returns></returns>
        int getElementID();

        /// <summary>
        /// Returneaza true daca se da compare doua elemente pe baza metadatalor
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        bool isSameElementMetadata(IElement b);
    }
}
