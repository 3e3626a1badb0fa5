/*
 * Runs a match-three board: tiles are GameObjects kept in the tiles grid, indexed [column, row],
 * and each object sits at the world position of its cell. Randomizar fills the grid with no two
 * equal neighbours, Iniciar and meuLapso drop the tiles in one by one, and Update then turns a
 * press and a release into a swap through fazerTroca. VerificarGrid finds runs of three or more,
 * and DestruirItens shrinks and destroys each cleared tile and calls RenovarGrid, which drops
 * tiles down and refills the top row until nothing moves. Special tiles clear rows, columns, an
 * area or a colour. Static flags pass control back and forth with ctrlMenus between levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a tile's GameObject with its type string, which is the object's name, so matching compares
/// names.
/// </summary>
public class Tile
{
    public GameObject tileObj;
    public string type;
    public Tile(GameObject obj, string t)
    {
        tileObj = obj;
        type = t;
    }
}
/// <summary>
/// Holds one grid cell as column P1 and row P2; VerificarGrid collects one of these for each cell
/// of a found run.
/// </summary>
public class pHV
{
    public int P1,P2;
    public pHV(int p1, int p2)
    {
        P1 = p1;
        P2 = p2;
    }
}

public class CataTudo : MonoBehaviour
{
    /// <summary>
    /// Names given to spawned tiles by prefab index; a tile's name is its type. Indices 0 to 11 are
    /// ordinary colours reached through rn, and 12 to 15 are the specials that Update handles on
    /// tap: 12 clears a row, 13 clears a row and a column, 14 is a mine and 15 clears one colour.
    /// </summary>
    string[] nomes = new string[] { "RS", "VM", "RX", "AZ", "OL"
                                   ,"VD", "AM", "LR", "DM", "RB"
                                   ,"ES","TP","LH","HV","BB","CR"};
    /// <summary>
    /// Maps a random draw to a colour index. Draws come from Random.Range(0, 4 + min(nivel, 4)), so
    /// only the first four to eight entries are read: at level 0, r is 0 to 3 and the colours rn[0]
    /// to rn[3] appear.
    /// </summary>
    int[] rn =new int[12];
    /// <summary>
    /// Static, so Start sets them back to 6, and each restart in Update adds one to both until they
    /// reach 9.
    /// </summary>
    static int lins=6,cols=6;
    /// <summary>
    /// Index 0 is paid by the colour clear, 1 by the mine, 2 by the row clear and 3 by the row and
    /// column clear.
    /// </summary>
    int[] tipoPontos = new int[] { 120, 180, 200, 240 };//Tipos de Pontos por valor das Bonificações(Extras)

    [Header("Bolinhas")]
    public GameObject[] tile = new GameObject[16];
    [Header("Audios")]
    public GameObject[] AudiosBeep = new GameObject[8];
    public GameObject[] AudiosTrip = new GameObject[7];
    public GameObject[] AudiosExtras = new GameObject[3];

    /// <summary>
    /// A null cell is empty and waits for RenovarGrid to fill it from above; the array is rebuilt
    /// whenever the board grows.
    /// </summary>
    Tile[,] tiles = new Tile[cols, lins];
    /// <summary>
    /// Seconds for the shrink of a cleared tile and for the wait after a swap; the swap motion
    /// itself takes half of that, 0.1 s.
    /// </summary>
    float aguarde = .2f;
    /// <summary>
    /// voltou is false only while a player swap can still be undone once by VerificarGrid when it
    /// makes no match. fazerBusca asks VerificarGrid to scan; it is set after swaps and refill
    /// steps and cleared once a scan runs.
    /// </summary>
    bool voltou = true, fazerBusca = true;
    /// <summary>
    /// Scratch lists holding the run being measured in VerificarGrid; the first entry is the tile
    /// where the run starts.
    /// </summary>
    public List<Tile> BaleiroH = new List<Tile>();
    public List<Tile> BaleiroV = new List<Tile>();
    /// <summary>
    /// Shortest run that counts as a match, and also the fewest collected cells needed for a clear.
    /// </summary>
    int minB = 3;
    /// <summary>
    /// Cells gathered by one scan, then cleared and scored together and emptied.
    /// </summary>
    List<pHV> pts = new List<pHV>();
    /// <summary>
    /// One flag per special kind, true while that kind may spawn: [0] row clear (12), [1] mine
    /// (14), [2] colour clear (15), [3] row and column (13). A spawn sets its flag false, so no
    /// second one of that kind is created until it is used, which sets the flag back, or the level
    /// restarts.
    /// </summary>
    bool[] blsEspeciais = new bool[] { true, true, true, true };

    /// <summary>
    /// INICIOU turns on play once the drop-in ends; REINICIAR comes from ctrlMenus.continuar and
    /// triggers the next board; LIBERAR_BT is a one-shot signal that ctrlMenus consumes to start
    /// counting.
    /// </summary>
    public static bool INICIOU = false;
    public static bool REINICIAR = false;
    public static bool LIBERAR_BT = false;

    /// <summary>
    /// tile1 is the tile under a press and tile2 the tile under the drag or release; VerificarGrid
    /// also uses them to swap back a move that made no match.
    /// </summary>
    GameObject tile1, tile2;

    [Header("Outros")]
    public GameObject Explodir;
    public GameObject fundo;
    Camera objCam;
    /// <summary>
    /// trocaFeita is true from the start of a swap until fazerTroca ends, which blocks new drags
    /// and LateUpdate's scan. Acertos records whether the last scan cleared anything.
    /// </summary>
    bool trocaFeita = false, Acertos = false;
    Vector3 posCamFinal, posFundoFinal;

    public GameObject fdGame;

    private void Awake()
    {
        CTRLGeral.AJUSTE_ESPECIAL = true;
    }

    void Start()
    {
        // Keeps only the camera named Main Camera, as objCam, and destroys the GameObject of each
        // other camera.
        foreach (var c in Camera.allCameras)
        {
            if(c.name!="Main Camera")
            {
                DestroyImmediate(c.gameObject);
            }
            else
            {
                objCam = c;
            }
        }

        // lins and cols are static and may still hold a larger size from an earlier board, so they
        // go back to 6 here.
        nivel = ctrlMenus.FS;
        lins = 6;
        cols = 6;

        // rn starts as 0 to 11 in order and is then handed to ProcessosExtras.Embaralhe before
        // Randomizar reads it.
        for(int i=0;i<rn.Length;i++)
        {
            rn[i] = i;
        }

        ProcessosExtras.Embaralhe(rn);

        Randomizar();
    }
    /// <summary>
    /// Centres camera and background on half the board size, keeping their depth; the halves use
    /// integer division, so a 6-wide board gives x = 3 and a 7-wide board also gives 3.
    /// </summary>
    void ResposicionarCameraFundo(int vl1,int vl2)
    {
        posCamFinal = new Vector3(vl1 / 2, vl2 / 2, objCam.transform.position.z);
        posFundoFinal = new Vector3(vl1 / 2, vl2 / 2, fundo.transform.position.z);
        objCam.transform.position = posCamFinal;
        fundo.transform.position = posFundoFinal;
    }
    /// <summary>
    /// Replaces the tile at column a, row b with a new ordinary colour, never a special, created
    /// inactive; tiles[a, b] must not be null, since its object is destroyed first.
    /// </summary>
    Tile geraNovo(int a,int b)
    {
        Destroy(tiles[a, b].tileObj);
        int r = Random.Range(0, 4 + (nivel < 5 ? nivel : 4));
        int t = rn[r];
        GameObject objTemp = Instantiate(tile[t], new Vector3(a, b, 0), tile[t].transform.rotation);
        objTemp.name = nomes[t];
        objTemp.gameObject.GetComponent<Renderer>().sortingOrder = 0;
        objTemp.SetActive(false);
        tiles[a, b] = new Tile(objTemp, objTemp.name);
        return tiles[a, b];
    }
    /// <summary>
    /// Builds a full board row by row with no two equal tiles side by side or one above the other,
    /// so the first board holds no run of three.
    /// </summary>
    void Randomizar()
    {
        nivel = ctrlMenus.FS;
        for (int c = 0; c < lins; c++)
        {
            for (int l = 0; l < cols; l++)
            {
                Vector3 posResult = new Vector3(l, c, 0);

                // R in 0 to 99 gives each special whose flag allows it a 1 in 100 chance per draw;
                // R holds one value, so at most one branch fires.
                int r = Random.Range(0, 4 + (nivel<5?nivel:4));
                int t = rn[r];
                int R = Random.Range(0, 100);

                if (R == 12 && blsEspeciais[0])
                {
                    t = 12;
                    blsEspeciais[0] = false;
                }
                if (R == 13 && blsEspeciais[3])
                {
                    t = 13;
                    blsEspeciais[3] = false;
                }
                if (R == 14 && blsEspeciais[1])
                {
                    t = 14;
                    blsEspeciais[1] = false;
                }
                if (R == 15 && blsEspeciais[2])
                {
                    t = 15;
                    blsEspeciais[2] = false;
                }

                // A cell already holds a tile when it is being redrawn after a clash, so the old
                // object is destroyed first.
                if (tiles[l, c] != null)
                {
                    Destroy(tiles[l, c].tileObj.gameObject);
                }
                GameObject objTemp = Instantiate(tile[t], posResult, tile[t].transform.rotation);
                objTemp.name = nomes[t];
                objTemp.SetActive(false);
                tiles[l, c] = new Tile(objTemp, objTemp.name);
                // Compares with the left neighbour on the bottom row, with the lower neighbour in
                // the first column, and with both elsewhere; a clash decrements l so the loop's
                // l++ redraws the same cell. Cell (0, 0) checks nothing.
                if (l > 0 && c == 0)
                {
                    if (tiles[l, c].type == tiles[l - 1, c].type)
                    {
                        l--;
                    }
                }
                else if (l == 0 && c > 0)
                {
                    if (tiles[l, c].type == tiles[l, c - 1].type)
                    {
                        l--;
                    }
                }
                else if (l > 0 && c > 0)
                {
                    if (tiles[l, c].type == tiles[l - 1, c].type || tiles[l,c].type == tiles[l, c - 1].type)
                    {
                        l--;
                    }
                }
            }
        }
        // Centres the view only after the grid is filled, then hands the tiles to Iniciar for the
        // drop-in.
        ResposicionarCameraFundo(cols, lins);
        Iniciar();
    }
    /// <summary>
    /// Lifts every tile to y = 12 above the board and shows it, then starts the chain that drops
    /// them in one at a time from cell (0, 0).
    /// </summary>
    void Iniciar()
    {
        Tile objTempX;
        for (int c = 0; c < lins; c++)
        {
            for (int l = 0; l < cols; l++)
            {
                objTempX = tiles[l, c];
                objTempX.tileObj.transform.position = new Vector3(l, 12, 0);
                objTempX.tileObj.SetActive(true);
            }
        }
        Tile objTemp = tiles[0, 0];
        StartCoroutine(meuLapso(.8f, objTemp, 0, 0));
    }
    /// <summary>
    /// Drops one tile and starts itself for the next cell, going along each row before moving up,
    /// so tiles set off one after another every qt/8 seconds. With qt = 0.8 and a 6 by 6 board that
    /// is 36 steps of 0.1 s after a 0.08 s pause, and then INICIOU enables play and LIBERAR_BT
    /// tells ctrlMenus to start counting.
    /// </summary>
    IEnumerator meuLapso(float qt,Tile obj,int c,int r)
    {
        if(c==0 && r==0)
        {
            yield return new WaitForSeconds(qt/10);
        }
        obj.tileObj.transform.position = new Vector3(c,12,0);
        // Bounces the tile from y = 12 down to row r over qt seconds; the next tile starts after
        // qt/8, so several are falling at once.
        iTween.MoveTo(obj.tileObj, iTween.Hash("y",r,"easetype","EaseOutBounce","time",qt));
        yield return new WaitForSeconds(qt/8);
        Instantiate(AudiosBeep[7], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
        
        // Advances column first; after the last column c wraps to 0 and r moves up a row, and r
        // reaching lins means every cell has dropped.
        if (++c == cols)
        {
            c = 0;
            r++;
        }
        if (r == lins)
        {
            LIBERAR_BT = true;
            INICIOU = true;
            yield break;
        }
        obj = tiles[c,r];
        StartCoroutine(meuLapso(qt,obj,c,r));
    }

    /// <summary>
    /// True from the end of destruirBolinhas until Update rebuilds the board; it keeps the pause
    /// step from running twice.
    /// </summary>
    bool finalizouLimpeza;

    /// <summary>
    /// After half a second, destroys the tile objects one cell every 0.01 s, then raises
    /// REINICIAR_CATATUDO, which ctrlMenus answers with continuar.
    /// </summary>
    IEnumerator destruirBolinhas()
    {
        yield return new WaitForSeconds(.5f);
        for (int r = 0; r < lins; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                if (tiles[c, r] != null)
                {
                    Destroy(tiles[c, r].tileObj.gameObject);
                }
                yield return new WaitForSeconds(.01f);
            }
        }
        finalizouLimpeza = true;
        CTRLGeral.REINICIAR_CATATUDO = true;
        yield break;
    }
    void Update()
    {
        // PAUSAR_CATATUDO is set by ctrlMenus when the level target is reached; every collider
        // goes off first so no tap lands on a tile while the board is cleared.
        if(CTRLGeral.PAUSAR_CATATUDO && !finalizouLimpeza)
        {
            CTRLGeral.PAUSAR_CATATUDO = false;
            //Destruir todas Bolinhas
            for (int c = 0; c < lins; c++)
            {
                for (int l = 0; l < cols; l++)
                {
                    if (tiles[l, c] != null)
                    {
                        tiles[l, c].tileObj.gameObject.GetComponent<BoxCollider2D>().enabled=false;
                    }
                }
            }
            StartCoroutine(destruirBolinhas());
        }
        // Runs once clearing is done and ctrlMenus.continuar has set REINICIAR: the special flags
        // are restored and the next board is built.
        if(finalizouLimpeza && REINICIAR && !CTRLGeral.PAUSAR_CATATUDO)
        {
            //Destruir todas Bolinhas
            for (int c = 0; c < lins; c++)
            {
                for (int l = 0; l < cols; l++)
                {
                    if (tiles[l, c] != null)
                    {
                        Destroy(tiles[l, c].tileObj.gameObject);
                    }
                }
            }
            finalizouLimpeza = false;
            REINICIAR = false;
            trocaFeita = false;
            blsEspeciais[0] = blsEspeciais[1] = blsEspeciais[2] = blsEspeciais[3] = true;
            // Each restart makes the board one larger per side, from 6 up to 9, after which the
            // size stays; the new array starts all null, and Randomizar then centres camera and
            // background for the new size.
            if (lins < 9)
            {
                lins++;
                cols++;
                tiles = new Tile[cols, lins];
                posCamFinal = new Vector3(posCamFinal.x - .2f, posCamFinal.y + .2f, posCamFinal.z);
                posFundoFinal = new Vector3(posFundoFinal.x - .2f, posFundoFinal.y + .2f, posFundoFinal.z);
                objCam.transform.position = posCamFinal;
                fundo.transform.position = posFundoFinal;
            }
            Randomizar();
        }

        // Input counts only while ctrlMenus is counting and the drop-in has finished.
        if (ctrlMenus.INICIADO && INICIOU)
        {
            // A press on a special acts at once; on any other tile it only records tile1 for the
            // later release.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition), 1000f);
                if (hit)
                {
                    tile1 = hit.collider.gameObject;
                    // The cell comes from the tile's world position truncated to int, which
                    // matches the grid indices while the tile rests on whole-number coordinates.
                    int Coluna = Mathf.Abs((int)tile1.transform.position.x);
                    int Linha = Mathf.Abs((int)tile1.transform.position.y);
                    if(tile1 != null && tile1.name==nomes[12])
                    {
                        // ptExtra stops VerificarGrid from scoring the matches that cascade from a
                        // special until RenovarGrid finds nothing left to move; each special pays
                        // its own tipoPontos bonus instead.
                        ptExtra = true;
                        RemoverLinhaInteira(Coluna, Linha, tile1);
                        // Clearing tile1 keeps the release that follows from starting a swap.
                        tile1 = null;
                    }
                    if (tile1 != null && tile1.name == nomes[13])
                    {
                        ptExtra = true;
                        RemoverLinhaColuna(Coluna, Linha, tile1);
                        tile1 = null;
                    }
                    if (tile1 != null && tile1.name == nomes[14])
                    {
                        ptExtra = true;
                        ExplodirMina(Coluna, Linha, tile1);
                        tile1 = null;
                    }
                    if (tile1 != null && tile1.name == nomes[15])
                    {
                        // The colour special clears its own cell and then every tile of a colour
                        // picked from a random cell of the board.
                        Tile tmp = tiles[Random.Range(0, cols), Random.Range(0, lins)];
                        // Picks a random filled cell that holds no special, nomes[12] to [15], and
                        // clears that colour; cells still empty from a refill are passed over.
                        while (tmp == null || tmp.tileObj.name == nomes[12] || tmp.tileObj.name == nomes[13] || tmp.tileObj.name == nomes[14] || tmp.tileObj.name == nomes[15])
                            tmp = tiles[Random.Range(0, cols), Random.Range(0, lins)];
                        ptExtra = true;
                        StartCoroutine(DestruirItens(tiles[Coluna,Linha]));
                        tiles[Coluna, Linha] = null;
                        tile1 = null;
                        RemoverObjsCor(tmp);
                    }
                }
            }
            else if (!trocaFeita)
            {
                // While no swap is running, the first drag movement or the mouse release picks
                // tile2; a touch still over tile1 gives a distance of zero and starts nothing, so
                // the swap fires once the finger reaches another tile.
                if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetMouseButtonUp(0))
                {
                    RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition), 1000f);
                    if (hit)
                    {
                        tile2 = hit.collider.gameObject;
                    }
                    if (tile1 && tile2 && !trocaFeita)
                    {
                        Vector2 r1 = tile1.transform.position;
                        Vector2 r2 = tile2.transform.position;

                        // c and r are the column and row distances between the two tiles.
                        int c = Mathf.Abs((int)r1.x - (int)r2.x);
                        int r = Mathf.Abs((int)r1.y - (int)r2.y);
                        GameObject tileTmp = null;
                        // Neighbours swap directly. A longer straight drag is cut to the neighbour
                        // of tile1 in the drag's direction: tile1 at (2, 3) released over (5, 3)
                        // gives c = 3, r = 0, and tile2 becomes the tile at (3, 3). Diagonal drags
                        // swap nothing.
                        if (c + r == 1)
                        {
                            // voltou false lets VerificarGrid undo this swap once if it makes no
                            // match.
                            trocaFeita = true;
                            voltou = false;
                        }
                        else if ((c > r) && r == 0)
                        {
                            if (tile2.gameObject.transform.position.x > tile1.gameObject.transform.position.x)//direita
                            {
                                tileTmp = tiles[(int)tile1.transform.position.x + 1, (int)tile2.transform.position.y].tileObj;
                            }
                            else//esquerda
                            {
                                tileTmp = tiles[(int)tile1.transform.position.x - 1, (int)tile2.transform.position.y].tileObj;
                            }
                            trocaFeita = true;
                            voltou = false;
                            tile2 = tileTmp;
                        }
                        else if ((c < r) && c == 0)
                        {
                            if (tile2.gameObject.transform.position.y > tile1.gameObject.transform.position.y)//cima
                            {
                                tileTmp = tiles[(int)tile2.transform.position.x, (int)tile1.transform.position.y + 1].tileObj;
                            }
                            else//baixo
                            {
                                tileTmp = tiles[(int)tile2.transform.position.x, (int)tile1.transform.position.y - 1].tileObj;
                            }
                            trocaFeita = true;
                            voltou = false;
                            tile2 = tileTmp;
                        }
                        if (trocaFeita)
                        {
                            StartCoroutine(fazerTroca(tile1, tile2));
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Scans every frame while no swap is moving; VerificarGrid does nothing unless fazerBusca is
    /// set.
    /// </summary>
    private void LateUpdate()
    {
        if (INICIOU && !trocaFeita)
        {
            VerificarGrid();
        }
    }

    /// <summary>
    /// Clears every tile of q's type across the board and pays tipoPontos[0], 120 points; it also
    /// lets a new colour special spawn.
    /// </summary>
    void RemoverObjsCor(Tile q)
    {
        blsEspeciais[2] = true;
        for (int c = 0; c < cols; c++)
        {
            for (int l = 0; l < lins; l++)
            {
                if (tiles[c, l] != null && tiles[c, l].type == q.type)
                {
                    StartCoroutine(DestruirItens(tiles[c, l]));
                    tiles[c, l] = null;
                }
            }
        }
        Instantiate(AudiosTrip[2], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
        ctrlMenus.PONTOS += tipoPontos[0];
    }
    /// <summary>
    /// Clears all of row R, the special included, and pays tipoPontos[2], 200 points; cells already
    /// empty pass null to DestruirItens.
    /// </summary>
    void RemoverLinhaInteira(int C, int R, GameObject obj)
    {
        blsEspeciais[0] = true;
            for (int c = 0; c < cols; c++)
            {
                StartCoroutine(DestruirItens(tiles[c, R]));
                tiles[c, R] = null;
            }
        Instantiate(AudiosExtras[2], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
        ctrlMenus.PONTOS += tipoPontos[2];
    }
    /// <summary>
    /// Clears row R and column C for 240 points; the crossing cell is passed twice, the second time
    /// as null.
    /// </summary>
    void RemoverLinhaColuna(int C, int R, GameObject obj)
    {
        blsEspeciais[3] = true;
        for (int c = 0; c < cols; c++)
        {
            StartCoroutine(DestruirItens(tiles[c, R]));
            tiles[c, R] = null;
        }
        for (int l = 0; l < lins; l++)
        {
            StartCoroutine(DestruirItens(tiles[C, l]));
            tiles[C, l] = null;
        }

        Instantiate(AudiosExtras[2], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
        ctrlMenus.PONTOS += tipoPontos[3];
    }
    /// <summary>
    /// Shows the explosion effect half a unit left of the mine at sorting order 2, plays the blast
    /// and, after 0.6 s, clears the cells around the mine.
    /// </summary>
    void ExplodirMina(int C, int R, GameObject obj)
    {
        blsEspeciais[1] = true;
        // The mine takes no second tap while it waits to explode.
        obj.GetComponent<BoxCollider2D>().enabled = false;
        GameObject EX = Instantiate(Explodir, tiles[C, R].tileObj.transform.position, Quaternion.identity);
        EX.transform.position = new Vector3(EX.transform.position.x-.5f,EX.transform.position.y,EX.transform.position.z);
        EX.gameObject.GetComponent<Renderer>().sortingOrder = 2;
        GameObject op = Instantiate(AudiosExtras[0], new Vector3(0, 0, 0), Quaternion.identity);
        // Any positive FX volume plus one goes past the top of AudioSource's 0 to 1 range, so the
        // blast plays as loud as the source allows; a zero setting keeps it silent.
        if (CTRLGeral.VOLUME_FX > 0)
            op.GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX + 1;
        else
            op.GetComponent<AudioSource>().volume = 0f;

        StartCoroutine(RemoverObjsProximos(C, R, obj));
    }
    /// <summary>
    /// Clears up to eleven cells, the mine's included: column C from R - 2 to R + 2 and the columns
    /// beside it from R - 1 to R + 1, each bounded by the board, and pays 180 points. A mine at (0,
    /// 0) reaches only (0, 1), (0, 2), (1, 0), (1, 1) and itself.
    /// </summary>
    IEnumerator RemoverObjsProximos(int C, int R, GameObject obj)
    {
        // The wait lets the explosion play before any cell is read or cleared.
        yield return new WaitForSeconds(.6f);
        if (R - 2 >= 0)
        {
            if (tiles[C, R - 2] != null)
            {
                StartCoroutine(DestruirItens(tiles[C, R - 2]));
                tiles[C, R - 2] = null;
            }
        }
        if (R - 1 >= 0)
        {
            if (tiles[C, R - 1] != null)
            {
                StartCoroutine(DestruirItens(tiles[C, R - 1]));
                tiles[C, R - 1] = null;
            }
        }
        if ((C - 1 >= 0 && R - 1>=0))
        {
            if (tiles[C - 1, R-1] != null)
            {
                StartCoroutine(DestruirItens(tiles[C - 1, R-1]));
                tiles[C - 1, R-1] = null;
            }
        }
        if ((C - 1 >= 0))
        {
            if (tiles[C-1, R] != null)
            {
                StartCoroutine(DestruirItens(tiles[C-1, R]));
                tiles[C-1, R] = null;
            }
        }
        if ((C - 1 >= 0 && R + 1 < lins))
        {
            if (tiles[C - 1, R + 1] != null)
            {
                StartCoroutine(DestruirItens(tiles[C - 1, R + 1]));
                tiles[C - 1, R + 1] = null;
            }
        }
        if ((C + 1 < cols && R - 1>=0))
        {
            if (tiles[C + 1, R-1] != null)
            {
                StartCoroutine(DestruirItens(tiles[C + 1, R-1]));
                tiles[C + 1, R-1] = null;
            }
        }
        if ((C + 1 < cols))
        {
            if (tiles[C + 1, R] != null)
            {
                StartCoroutine(DestruirItens(tiles[C + 1, R]));
                tiles[C + 1, R] = null;
            }
        }
        if ((C + 1 < cols && R + 1 < lins))
        {
            if (tiles[C + 1, R+1] != null)
            {
                StartCoroutine(DestruirItens(tiles[C + 1, R+1]));
                tiles[C + 1, R+1] = null;
            }
        }

        if (R + 1 < lins)
        {
            if (tiles[C, R+1] != null)
            {
                StartCoroutine(DestruirItens(tiles[C, R+1]));
                tiles[C, R+1] = null;
            }
        }
        if (R + 2 < lins)
        {
            if (tiles[C, R + 2] != null)
            {
                StartCoroutine(DestruirItens(tiles[C, R + 2]));
                tiles[C, R + 2] = null;
            }
        }
        if (tiles[C, R] != null)
        {
            StartCoroutine(DestruirItens(tiles[C, R]));
            tiles[C, R] = null;
        }
        ctrlMenus.PONTOS += tipoPontos[1];
    }

    /// <summary>
    /// Swaps two neighbouring tiles in the grid and on screen: the array entries change at once,
    /// the motion takes aguarde/2 and the wait aguarde, then play resumes and VerificarGrid checks
    /// the result. Cells come from truncated positions, so both tiles must be at rest, and tiles
    /// not side by side are left alone. VerificarGrid calls it again with the same pair to swap
    /// back a move without a match.
    /// </summary>
    IEnumerator fazerTroca(GameObject t1, GameObject t2)
    {
        int c = Mathf.Abs((int)t1.transform.position.x - (int)t2.transform.position.x);
        int r = Mathf.Abs((int)t1.transform.position.y - (int)t2.transform.position.y);
        if (c + r == 1)
        {
            Tile tileTemp = tiles[(int)t1.transform.position.x, (int)t1.transform.position.y];
            tiles[(int)t1.transform.position.x, (int)t1.transform.position.y] = tiles[(int)t2.transform.position.x, (int)t2.transform.position.y];
            tiles[(int)t2.transform.position.x, (int)t2.transform.position.y] = tileTemp;
            Vector3 tmpPos = t1.transform.position;
            iTween.MoveTo(t1.gameObject, t2.transform.position, aguarde / 2);
            iTween.MoveTo(t2.gameObject, tmpPos, aguarde / 2);
            yield return new WaitForSeconds(aguarde);
            trocaFeita = false;
            fazerBusca = true;
            VerificarGrid();
        }
    }

    /// <summary>
    /// Shrinks the tile over aguarde, then deactivates and destroys the object; callers null the
    /// grid cell right after starting this, and each call ends with one RenovarGrid step.
    /// </summary>
    IEnumerator DestruirItens(Tile n_item)
    {
        if (n_item != null)
            iTween.ScaleTo(n_item.tileObj, Vector3.zero, aguarde);
        yield return new WaitForSeconds(aguarde);
        if (n_item != null)
        {
            n_item.tileObj.SetActive(false);
            Destroy(n_item.tileObj.gameObject);
        }

        RenovarGrid();
    }
    /// <summary>
    /// Moves each tile down one cell where the cell below is empty, going from row 1 upward so a
    /// whole column above one gap drops in a single pass, and fills an empty top cell with a new
    /// tile, with a 1 in 300 chance per special. With a gap at row 0 of six rows, the first pass
    /// moves rows 1 to 5 down, the second fills row 5 and moves nothing, so the repeats stop and
    /// ptExtra ends.
    /// </summary>
    void RenovarGrid()
    {
        bool trocou = false;
        for (int i = 1; i < lins; i++)
        {
            for (int a = 0; a < cols; a++)
            {
                // A new top tile falls straight on in the same pass if the cell below it is empty.
                if (i == lins - 1 && tiles[a, i] == null)
                {
                    Vector3 posResult = new Vector3(a, i, 0);
                    int r = Random.Range(0, 4 + (nivel < 5 ? nivel : 4));
                    int t = rn[r];
                    int R = Random.Range(0, 300);

                    if (R == 12 && blsEspeciais[0])
                    {
                        t = 12;
                        blsEspeciais[0] = false;
                    }
                    if (R == 13 && blsEspeciais[3])
                    {
                        t = 13;
                        blsEspeciais[3] = false;
                    }
                    if (R == 14 && blsEspeciais[1])
                    {
                        t = 14;
                        blsEspeciais[1] = false;
                    }
                    if (R == 15 && blsEspeciais[2])
                    {
                        t = 15;
                        blsEspeciais[2] = false;
                    }

                    GameObject objTemp = Instantiate(tile[t], posResult, tile[t].transform.rotation);
                    objTemp.name = nomes[t];
                    // New tiles stay hidden until the drop-in has finished.
                    objTemp.SetActive(INICIOU);
                    tiles[a, i] = new Tile(objTemp, objTemp.name);
                }
                if (tiles[a, i] != null && tiles[a, i-1] == null)
                {
                    tiles[a, i - 1] = tiles[a, i];
                    // Falling is a jump of one cell per pass, not a tween.
                    tiles[a, i - 1].tileObj.transform.position = new Vector3(a, i - 1, 0);
                    tiles[a, i] = null;
                    trocou = true;
                }
            }
            // Scans after each row, so matches can clear while a column is still falling.
            fazerBusca = true;
            VerificarGrid();
        }
        if (trocou)
        {
            Invoke("RenovarGrid",.1f);
            fazerBusca = true;
        }
        else
        {
            ptExtra = false;
        }
    }
    int iniX1 = 0, iniX2 = 0, iniY1 = 0, iniY2 = 0, nivel = 0;
    bool ptExtra=false;
    /// <summary>
    /// Collects each horizontal and then each vertical run of at least minB equal tiles into pts,
    /// clears and scores them all at once, or swaps back the last player move when nothing matched.
    /// </summary>
    void VerificarGrid()
    {
        if (fazerBusca)
        {
            iniX1 = iniY1 = 0;
            for (int i = 0; i < lins; i++)
            {
                // A run that is taken is skipped past, so it goes into pts once; a cell in both a
                // row and a column run goes in twice, and the DestruirItens call for it that finds
                // the cell already null gets null, only waits and then refills.
                for (int a = 0; a < cols - 1; a++)
                {
                    BaleiroH.Clear();
                    BaleiroH.Add(tiles[a, i]);
                    // iniX1 and iniY1 mark where the current run starts.
                    iniX1 = a;
                    iniY1 = i;
                    for (int b = a + 1; b < cols; b++)
                    {
                        if (BaleiroH[0] != null && tiles[b, i] != null)
                        {
                            if (BaleiroH[0].type == tiles[b, i].type)
                            {
                                BaleiroH.Add(tiles[b, i]);
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            // An empty cell ends the run.
                            break;
                        }
                    }

                    // After a run, a jumps to its last cell and the loop's a++ moves past it, so a
                    // run of four is not counted again from its second tile.
                    if (BaleiroH.Count >= minB)
                    {
                        for (int c = iniX1; c < iniX1 + BaleiroH.Count; c++)
                        {
                            if (tiles[c, iniY1] != null)
                            {
                                pts.Add(new pHV(c,iniY1));
                            }
                        }
                        a = iniX1 + BaleiroH.Count - 1;
                        BaleiroH.Clear();
                    }
                }
            }

            iniX2 = iniY2 = 0;
            for (int a = 0; a < cols; a++)
            {
                for (int i = 0; i < lins - 1; i++)
                {
                    BaleiroV.Clear();
                    BaleiroV.Add(tiles[a, i]);
                    iniX2 = a;
                    iniY2 = i;
                    for (int b = i + 1; b < lins; b++)
                    {
                        if (BaleiroV[0] != null && tiles[a, b] != null)
                        {
                            if (BaleiroV[0].type == tiles[a, b].type)
                            {
                                BaleiroV.Add(tiles[a, b]);
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (BaleiroV.Count >= minB)
                    {
                        for (int c = iniY2; c < iniY2 + BaleiroV.Count; c++)
                        {
                            if (tiles[iniX2, c] != null)
                            {
                                pts.Add(new pHV(iniX2, c));
                            }
                        }
                        i = iniY2 + BaleiroV.Count - 1;
                        BaleiroV.Clear();
                    }
                }
            }

            // Any run found adds at least minB cells, so this holds exactly when something
            // matched.
            if (pts.Count >= minB)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    StartCoroutine(DestruirItens(tiles[pts[i].P1, pts[i].P2]));
                    tiles[pts[i].P1, pts[i].P2] = null;
                    // Each cell pays the whole count, so the score grows with its square: a run of
                    // 3 gives 3 × 15 = 45, a run of 4 gives 4 × 40 = 160, and two crossing runs of
                    // 3, sharing a cell listed twice, give 6 × 60 = 360. A sound plays per cell,
                    // and nothing is paid during the drop-in or while ptExtra is set.
                    if (ctrlMenus.INICIADO && INICIOU && !ptExtra)
                    {
                        if (pts.Count >= 4)
                        {
                            ctrlMenus.PONTOS += pts.Count * 10;
                            Instantiate(AudiosTrip[4], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX - .1f;
                        }
                        else
                        {
                            ctrlMenus.PONTOS += pts.Count * 5;
                            Instantiate(AudiosTrip[1], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX - .1f;
                        }
                    }
                }
                // Dropping tile1 and tile2 keeps a swap that matched from being undone.
                tile1 = null;
                tile2 = null;

                Acertos = true;
            }
            else
            {
                Acertos = false;
            }

            // A player swap that cleared nothing is sent back once; setting voltou keeps the swap
            // back itself from being undone again.
            if (!Acertos && tile1 != null && tile2 != null && !voltou)
            {
                Instantiate(AudiosExtras[1], new Vector3(0, 0, 0), Quaternion.identity).GetComponent<AudioSource>().volume = CTRLGeral.VOLUME_FX;
                StartCoroutine(fazerTroca(tile1, tile2));
                voltou = true;
            }
            BaleiroH.Clear();
            BaleiroV.Clear();
            pts.Clear();
            fazerBusca = false;
        }
    }
}
