/*
 * Stand-in for NuZonalOCRWrapper.dll and the OCR SDK behind it, which can't be had here. It has
 * just the calls that NuOCREngine makes and hands the recognition on to Tesseract through
 * libtesseract's C API. Built with gcc into NuZonalOCRWrapper.dll by NuZonalOCRWrapper.targets.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <tesseract/capi.h>

/* Tesseract language of each engine mode of NuOCREngine; a mode not named here reads English. */
static const char *const s_languages[] = {
    "eng", "deu", "fra", "nld", "nor", "swe", "fin", "dan", "por", "spa", "ita", "ell", "pol",
    "ces", "hrv", "hun", "ron", "tur", "ukr", "rus", 0, 0, 0, 0, "jpn", "chi_sim", "chi_tra", "kor"
};

typedef struct
{
    TessBaseAPI *api;
    int mode;
    char *text;
} Engine;

static int s_initialized = 0;

/* Initializes the wrapper with the SDK folder, which must be there. */
int NuInitialize(const char *sdkPath)
{
    struct stat st;
    if (0 != stat(sdkPath, &st) || !S_ISDIR(st.st_mode))
    {
        return -1;
    }
    s_initialized = 1;
    return 0;
}

int NuUninitialize(void)
{
    s_initialized = 0;
    return 0;
}

int NuOpenEngine(void **engine)
{
    Engine *e;
    if (!s_initialized)
    {
        return -1;
    }
    e = calloc(1, sizeof(Engine));
    e->api = TessBaseAPICreate();
    e->mode = -1;
    *engine = e;
    return 0;
}

int NuCloseEngine(void *engine)
{
    Engine *e = engine;
    if (0 == e)
    {
        return -1;
    }
    TessDeleteText(e->text);
    TessBaseAPIDelete(e->api);
    free(e);
    return 0;
}

/*
 * Reads the zone (left, top, width, height in page pixels) of a packed bitmap: a
 * BITMAPINFOHEADER, its color table, then the rows bottom-up. Gives back the text (owned by the
 * engine until its next call) and the box around the words found (x, y, width, height).
 * Returns 1 when text was found, 0 when not, and -1 on an error.
 */
int NuRecognizeZone(void *engine, const unsigned char *dib, int left, int top, int width,
    int height, int mode, const char **text, int *box)
{
    Engine *e = engine;
    uint32_t headerSize, colors;
    int32_t pageWidth, pageHeight;
    uint16_t bitCount;
    int stride, depth, x, y, l, t, r, b, x0 = 0, y0 = 0, x1 = 0, y1 = 0, found = 0;
    const unsigned char *bits, *line;
    unsigned char *rows, *zone;
    const char *language;
    size_t length;
    TessResultIterator *it;

    if (!s_initialized)
    {
        return -1;
    }
    memcpy(&headerSize, dib, 4);
    memcpy(&pageWidth, dib + 4, 4);
    memcpy(&pageHeight, dib + 8, 4);
    memcpy(&bitCount, dib + 14, 2);
    memcpy(&colors, dib + 32, 4);
    stride = (pageWidth * bitCount + 31) / 32 * 4;
    bits = dib + headerSize + colors * 4;

    if (mode != e->mode)
    {
        language = (mode >= 0 && mode < (int)(sizeof(s_languages) / sizeof(s_languages[0])) && s_languages[mode]) ? s_languages[mode] : "eng";
        if (0 != TessBaseAPIInit3(e->api, 0, language))
        {
            e->mode = -1;
            return -1;
        }
        e->mode = mode;
    }

    /* The zone's pixels are cut out of the page below, so the zone is clipped to it. */
    if (left < 0)
    {
        width += left;
        left = 0;
    }
    if (top < 0)
    {
        height += top;
        top = 0;
    }
    width = (left + width > pageWidth) ? pageWidth - left : width;
    height = (top + height > pageHeight) ? pageHeight - top : height;
    if (width <= 0 || height <= 0)
    {
        box[0] = box[1] = box[2] = box[3] = 0;
        *text = "";
        return 0;
    }

    /*
     * Tesseract is handed the zone's pixels alone, top row first: given the whole page and a
     * rectangle, it reads the wrong rows for a zone across the page's width. 1-bit pixels are
     * widened to 8-bit gray; a 1 is white, as in the palette.
     */
    depth = (bitCount == 32) ? 4 : 1;
    rows = malloc((size_t)width * depth * height);
    for (y = 0; y < height; y++)
    {
        line = bits + (size_t)(pageHeight - 1 - top - y) * stride;
        zone = rows + (size_t)y * width * depth;
        if (bitCount == 1)
        {
            for (x = 0; x < width; x++)
            {
                zone[x] = ((line[(left + x) / 8] >> (7 - (left + x) % 8)) & 1) ? 255 : 0;
            }
        }
        else
        {
            memcpy(zone, line + (size_t)left * depth, (size_t)width * depth);
        }
    }
    TessBaseAPISetImage(e->api, rows, width, height, depth, width * depth);
    TessDeleteText(e->text);
    e->text = TessBaseAPIGetUTF8Text(e->api);
    free(rows);
    if (0 == e->text)
    {
        return -1;
    }
    length = strlen(e->text);
    while (length > 0 && (unsigned char)e->text[length - 1] <= ' ')
    {
        e->text[--length] = 0;
    }

    it = TessBaseAPIGetIterator(e->api);
    if (0 != it)
    {
        TessPageIterator *page = TessResultIteratorGetPageIterator(it);
        do
        {
            if (TessPageIteratorBoundingBox(page, RIL_WORD, &l, &t, &r, &b))
            {
                x0 = found ? (l < x0 ? l : x0) : l;
                y0 = found ? (t < y0 ? t : y0) : t;
                x1 = found ? (r > x1 ? r : x1) : r;
                y1 = found ? (b > y1 ? b : y1) : b;
                found = 1;
            }
        } while (TessPageIteratorNext(page, RIL_WORD));
        TessResultIteratorDelete(it);
    }
    box[0] = left + x0;
    box[1] = top + y0;
    box[2] = x1 - x0;
    box[3] = y1 - y0;
    *text = e->text;
    return (length > 0) ? 1 : 0;
}
