/*
 * Defines three invoice states with fixed values: DaPagare 0, Pagata 1, Scaduta 2.
 */
namespace Module.MieFatture
{
    enum StatoFattura
    {
        DaPagare = 0,
        Pagata = 1,
        Scaduta = 2
    }
}
