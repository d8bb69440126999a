/* Stand-in for MDxf3LibW.dll, the native DXF library that DorraLor.Core's FPProDXFFile calls
 * (CreateDXF, FreeDXF, CreateDXFLayers, FreeDXFLayers, ReadDXFLayers, SaveDXFLayers, DrawDXF).
 * It reads an ASCII DXF file, lists its layers (LAYER table entries, then layers only named by
 * entities) and saves the entities of chosen layers, one <destFolder>/<layer>.dxf per layer, with
 * the other sections copied unchanged. DrawDXF draws into a Windows device context: a renderer,
 * so here it does nothing. Strings of the CharSet.Unicode imports arrive as UTF-16 (Mono), the
 * others as UTF-8. Built by MDxf3LibW.targets into libMDxf3LibW.so. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { int32_t item; char **name; } DXFLAYERS;

typedef struct {
    char *text;       /* file contents; lines[] point into it */
    char **lines;     /* group code / value line pairs */
    int n;            /* number of lines (even) */
    int crlf;
    char *filter;     /* only entities on this layer, or NULL */
    int filterText;   /* leave TEXT and MTEXT out */
    DXFLAYERS layers; /* filled by ReadDXFLayers, freed with the DXF */
} DXF;

static char *utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0, i, o = 0;
    char *r;
    if (!s) return NULL;
    while (s[n]) n++;
    r = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = 0xC0 | (c >> 6); r[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { r[o++] = 0xE0 | (c >> 12); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
        else { r[o++] = 0xF0 | (c >> 18); r[o++] = 0x80 | ((c >> 12) & 0x3F); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
    }
    r[o] = 0;
    return r;
}

/* Windows paths: backslashes are separators, as the Windows library accepts them. */
static char *path_from(const uint16_t *s)
{
    char *p = utf16_to_utf8(s), *q;
    for (q = p; q && *q; q++) if (*q == '\\') *q = '/';
    return p;
}

static int code(DXF *d, int i) { return atoi(d->lines[i]); }

/* The value of pair i, without surrounding blanks, compared with s. */
static int value_is(DXF *d, int i, const char *s)
{
    const char *v = d->lines[i + 1];
    size_t n;
    while (*v == ' ' || *v == '\t') v++;
    n = strlen(v);
    while (n && (v[n - 1] == ' ' || v[n - 1] == '\t')) n--;
    return strlen(s) == n && strncasecmp(v, s, n) == 0;
}

static int find_section(DXF *d, const char *name, int *end)
{
    int i, j;
    for (i = 0; i + 3 < d->n; i += 2)
        if (code(d, i) == 0 && value_is(d, i, "SECTION") && code(d, i + 2) == 2 && value_is(d, i + 2, name)) {
            for (j = i + 4; j < d->n && !(code(d, j) == 0 && value_is(d, j, "ENDSEC")); j += 2);
            *end = j;
            return i + 4;
        }
    return -1;
}

/* First pair after the record starting at pair i. */
static int record_end(DXF *d, int i)
{
    for (i += 2; i < d->n && code(d, i) != 0; i += 2);
    return i;
}

static int is_sub_entity(DXF *d, int i)
{
    return value_is(d, i, "VERTEX") || value_is(d, i, "ATTRIB") || value_is(d, i, "SEQEND");
}

/* Layer (group 8) of the record at pair i, or "0" when it names none. */
static const char *record_layer(DXF *d, int i)
{
    int e = record_end(d, i), j;
    for (j = i + 2; j < e; j += 2)
        if (code(d, j) == 8) {
            const char *v = d->lines[j + 1];
            while (*v == ' ') v++;
            return v;
        }
    return "0";
}

static int same_name(const char *a, const char *b)
{
    size_t n = strlen(a), m = strlen(b);
    while (n && a[n - 1] == ' ') n--;
    while (m && b[m - 1] == ' ') m--;
    return n == m && strncasecmp(a, b, n) == 0;
}

/* Whether the entity at pair i is loaded, given the filters of CreateDXF. */
static int entity_loaded(DXF *d, int i)
{
    if (d->filterText && (value_is(d, i, "TEXT") || value_is(d, i, "MTEXT"))) return 0;
    return !d->filter || same_name(record_layer(d, i), d->filter);
}

static void add_layer(DXFLAYERS *l, const char *name)
{
    int k;
    for (k = 0; k < l->item; k++) if (same_name(l->name[k], name)) return;
    l->name = realloc(l->name, sizeof(char *) * (l->item + 1));
    l->name[l->item] = strdup(name);
    while (l->name[l->item][0] && l->name[l->item][strlen(l->name[l->item]) - 1] == ' ')
        l->name[l->item][strlen(l->name[l->item]) - 1] = 0;
    l->item++;
}

static void free_layers(DXFLAYERS *l)
{
    int k;
    for (k = 0; k < l->item; k++) free(l->name[k]);
    free(l->name);
    l->name = NULL;
    l->item = 0;
}

void *CreateDXF(const uint16_t *dxfFile, const uint16_t *filterLayer, int32_t applyCS, int32_t filterText)
{
    char *path = path_from(dxfFile), *p;
    FILE *f = path ? fopen(path, "rb") : NULL;
    DXF *d;
    long size;
    int cap = 0;
    (void)applyCS;
    free(path);
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (size < 0) { fclose(f); return NULL; }
    d = calloc(1, sizeof(DXF));
    d->text = malloc(size + 1);
    size = (long)fread(d->text, 1, size, f);
    fclose(f);
    d->text[size] = 0;
    d->crlf = strchr(d->text, '\r') != NULL;
    for (p = d->text; *p;) {
        char *nl = strchr(p, '\n');
        if (d->n == cap) d->lines = realloc(d->lines, sizeof(char *) * (cap = cap * 2 + 64));
        d->lines[d->n++] = p;
        if (nl) *nl = 0;
        if (strchr(p, '\r')) *strchr(p, '\r') = 0;
        if (!nl) break;
        p = nl + 1;
    }
    d->n &= ~1;
    d->filter = (filterLayer && filterLayer[0]) ? utf16_to_utf8(filterLayer) : NULL;
    d->filterText = filterText;
    return d;
}

void FreeDXF(void *dxf)
{
    DXF *d = dxf;
    if (!d) return;
    free_layers(&d->layers);
    free(d->filter);
    free(d->lines);
    free(d->text);
    free(d);
}

DXFLAYERS *CreateDXFLayers(const char **layersName, int32_t count)
{
    DXFLAYERS *l = calloc(1, sizeof(DXFLAYERS));
    int k;
    if (count > 0 && layersName) {
        l->name = calloc(count, sizeof(char *));
        for (k = 0; k < count; k++) l->name[k] = strdup(layersName[k] ? layersName[k] : "");
        l->item = count;
    }
    return l;
}

void FreeDXFLayers(DXFLAYERS *layers)
{
    if (!layers) return;
    free_layers(layers);
    free(layers);
}

/* Fills layers with the names, which stay owned by the DXF handle. Returns their count. */
int32_t ReadDXFLayers(void *dxf, DXFLAYERS *layers)
{
    DXF *d = dxf;
    DXFLAYERS all = { 0, NULL };
    int i, end, k;
    if (!d || !layers) return -1;
    if ((i = find_section(d, "TABLES", &end)) >= 0)
        for (; i < end; i += 2)
            if (code(d, i) == 0 && value_is(d, i, "LAYER")) {
                int e = record_end(d, i), j;
                for (j = i + 2; j < e; j += 2)
                    if (code(d, j) == 2) { add_layer(&all, d->lines[j + 1]); break; }
            }
    if ((i = find_section(d, "ENTITIES", &end)) >= 0)
        for (; i < end; i = record_end(d, i))
            if (!is_sub_entity(d, i) && entity_loaded(d, i)) add_layer(&all, record_layer(d, i));
    free_layers(&d->layers);
    for (k = 0; k < all.item; k++)
        if (!d->filter || same_name(all.name[k], d->filter)) add_layer(&d->layers, all.name[k]);
    free_layers(&all);
    layers->item = d->layers.item;
    layers->name = d->layers.name;
    return d->layers.item;
}

static void put(FILE *f, DXF *d, int i)
{
    fprintf(f, d->crlf ? "%s\r\n%s\r\n" : "%s\n%s\n", d->lines[i], d->lines[i + 1]);
}

/* Writes <destFolder>/<layer>.dxf for each layer: the file with only that layer's entities.
 * Without saveAttributes, ATTDEF and ATTRIB entities are left out. Returns the files written. */
int32_t SaveDXFLayers(void *dxf, DXFLAYERS *layers, const uint16_t *destFolder, int32_t saveAttributes)
{
    DXF *d = dxf;
    char *folder;
    int k, start, end;
    if (!d || !layers || !destFolder) return -1;
    folder = path_from(destFolder);
    start = find_section(d, "ENTITIES", &end);
    for (k = 0; k < layers->item; k++) {
        char *name = malloc(strlen(folder) + strlen(layers->name[k]) + 6);
        FILE *f;
        int i, keep = 0, attribs = 0;
        sprintf(name, "%s/%s.dxf", folder, layers->name[k]);
        f = fopen(name, "wb");
        free(name);
        if (!f) { free(folder); return -2; }
        for (i = 0; i < d->n; i += 2) {
            if (start < 0 || i < start || i >= end) { put(f, d, i); continue; }
            if (code(d, i) == 0) {
                if (!is_sub_entity(d, i)) {
                    keep = entity_loaded(d, i) && same_name(record_layer(d, i), layers->name[k])
                           && (saveAttributes || !value_is(d, i, "ATTDEF"));
                    attribs = value_is(d, i, "INSERT");
                }
                else if (!saveAttributes && attribs && (value_is(d, i, "ATTRIB") || value_is(d, i, "SEQEND"))) {
                    /* the INSERT's attributes and their SEQEND */
                    int e = record_end(d, i);
                    i = e - 2;
                    continue;
                }
            }
            if (!keep) continue;
            if (!saveAttributes && attribs && code(d, i) == 66)
                fprintf(f, d->crlf ? "%s\r\n0\r\n" : "%s\n0\n", d->lines[i]);
            else
                put(f, d, i);
        }
        fclose(f);
    }
    free(folder);
    return layers->item;
}

/* Renderer into a Windows device context: nothing to draw into here. */
int32_t DrawDXF(void *hdc, int32_t x, int32_t y, int32_t width, int32_t height, const uint16_t *dxfFile,
                int32_t orientation, int32_t leftRight, int32_t upDown, double rotate, const uint16_t *layerNames)
{
    (void)hdc; (void)x; (void)y; (void)width; (void)height; (void)dxfFile;
    (void)orientation; (void)leftRight; (void)upDown; (void)rotate; (void)layerNames;
    return 0;
}
