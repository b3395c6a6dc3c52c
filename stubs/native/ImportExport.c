/*
 * Stand-in for libImportExport.so, the ODA/Teigha based CAD import/export library that
 * Zalvalix.TeighaLib.Wrapper (TeighaLibWrapper.IE_*) calls for the CAD export of Zalvalix.Service.CadExport.
 * The original library is not to be had. This one keeps one drawing in memory (layers, blocks,
 * lines, polylines, arcs, texts, block references, a paper-space layout with its viewport) and
 * writes it as an ASCII DXF (AutoCAD R12 / AC1009; that format has no lineweights, so those are
 * accepted and not written). Blocks are loaded from the ENTITIES of a DXF file. No DWG writer is to
 * be had: IE_SaveDwg answers IE_E_NOT_IMPLEMENTED, which the wrapper turns into its exception.
 * Every entry point except IE_GetVersion returns 0 on success, else one of the IE_E_* codes.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define IE_OK 0
#define IE_E_NOT_IMPLEMENTED 1
#define IE_E_INVALID_INPUT 3
#define IE_E_NO_DRAWING 4
#define IE_E_KEY_NOT_FOUND 5
#define IE_E_FILE 6
#define IE_E_OUT_OF_MEMORY 7

#define IE_VERSION 1

typedef struct
{
    double X, Y, Z;
} ExportPoint3D;

/* Numbering of the wrapper's enums (Zalvalix.Service.CadExport). */
enum { ColorByLayer = 10, ColorByBlock = 11 };
enum { LinetypeContinuous, LinetypeDashed, LinetypeByLayer, LinetypeByBlock };
enum { PlaneXY, PlaneXZ, PlaneYZ };
enum { UnitMeter, UnitMeterIncreasedPrecision, UnitCentimeter, UnitMillimeter, UnitYard, UnitFoot, UnitInch,
       UnitFractionalFeet32, UnitFractionalFeet16, UnitFractionalFeet8, UnitFractionalInch32,
       UnitFractionalInch16, UnitFractionalInch8 };

/* AutoCAD colour index of each TeighaColor: Black, Grey, Orange, Green, Blue, Yellow, Red, White,
 * LightBlue, DarkBlue, ByLayer, ByBlock. */
static const int AciColors[] = { 250, 8, 30, 3, 5, 2, 1, 7, 151, 176, 256, 0 };

typedef struct
{
    int code;
    char *value;
} Group;

typedef struct
{
    char *name;
    char *layer;
    int paperSpace;
    Group *groups;
    int count, capacity;
} Block;

typedef struct
{
    char *name;
    int color;
    int linetype;
} Layer;

typedef struct
{
    ExportPoint3D viewCenter, position;
    double viewHeight, width, height;
    char *viewType;
} ViewPort;

static struct
{
    int open;
    int unit;
    Layer *layers;
    int layerCount;
    Block *blocks;
    int blockCount;
    ViewPort *viewPorts;
    int viewPortCount;
    char *layoutName;
    double layoutWidth, layoutHeight;
    int hasActiveView;
    ExportPoint3D activeCenter;
    double activeWidth, activeHeight;
} Drawing;

static char *copy_string(const char *text)
{
    if (text == NULL)
        text = "";
    char *copy = malloc(strlen(text) + 1);
    if (copy != NULL)
        strcpy(copy, text);
    return copy;
}

static Block *find_block(const char *name)
{
    for (int i = 0; i < Drawing.blockCount; i++)
        if (name != NULL && strcmp(Drawing.blocks[i].name, name) == 0)
            return &Drawing.blocks[i];
    return NULL;
}

static Block *add_block(const char *name, const char *layer, int paperSpace)
{
    Block *blocks = realloc(Drawing.blocks, sizeof(Block) * (Drawing.blockCount + 1));
    if (blocks == NULL)
        return NULL;
    Drawing.blocks = blocks;
    Block *block = &blocks[Drawing.blockCount++];
    memset(block, 0, sizeof(Block));
    block->name = copy_string(name);
    block->layer = copy_string(layer);
    block->paperSpace = paperSpace;
    return block;
}

static void clear_groups(Block *block)
{
    for (int i = 0; i < block->count; i++)
        free(block->groups[i].value);
    free(block->groups);
    block->groups = NULL;
    block->count = block->capacity = 0;
}

static int add_group(Block *block, int code, const char *value)
{
    if (block->count == block->capacity)
    {
        int capacity = block->capacity ? block->capacity * 2 : 64;
        Group *groups = realloc(block->groups, sizeof(Group) * capacity);
        if (groups == NULL)
            return IE_E_OUT_OF_MEMORY;
        block->groups = groups;
        block->capacity = capacity;
    }
    block->groups[block->count].code = code;
    block->groups[block->count].value = copy_string(value);
    block->count++;
    return IE_OK;
}

static void add_double(Block *block, int code, double value)
{
    char text[64];
    snprintf(text, sizeof text, "%.15g", value);
    add_group(block, code, text);
}

static void add_int(Block *block, int code, int value)
{
    char text[32];
    snprintf(text, sizeof text, "%d", value);
    add_group(block, code, text);
}

static void add_point(Block *block, int code, ExportPoint3D p)
{
    add_double(block, code, p.X);
    add_double(block, code + 10, p.Y);
    add_double(block, code + 20, p.Z);
}

/* Starts an entity: its type, paper space flag and layer. */
static void begin_entity(Block *block, const char *type, const char *layer)
{
    add_group(block, 0, type);
    if (block->paperSpace)
        add_int(block, 67, 1);
    add_group(block, 8, (layer != NULL && *layer) ? layer : "0");
}

static void add_color(Block *block, int color)
{
    if (color >= 0 && color < (int)(sizeof AciColors / sizeof AciColors[0]) && color != ColorByLayer)
        add_int(block, 62, AciColors[color]);
}

/* Extrusion direction of a plane and the point expressed in that plane's object coordinates
 * (DXF arbitrary axis algorithm: XZ has x = X, y = Z; YZ has x = Y, y = Z). */
static ExportPoint3D to_plane(ExportPoint3D p, int plane, ExportPoint3D *normal)
{
    ExportPoint3D n = { 0, 0, 1 }, o = p;
    if (plane == PlaneXZ)
    {
        n.Y = -1; n.Z = 0;
        o.X = p.X; o.Y = p.Z; o.Z = -p.Y;
    }
    else if (plane == PlaneYZ)
    {
        n.X = 1; n.Z = 0;
        o.X = p.Y; o.Y = p.Z; o.Z = p.X;
    }
    *normal = n;
    return o;
}

static void add_normal(Block *block, int plane, ExportPoint3D normal)
{
    if (plane != PlaneXY)
        add_point(block, 210, normal);
}

static double degrees(double radians)
{
    return radians * 180.0 / M_PI;
}

static void free_drawing(void)
{
    for (int i = 0; i < Drawing.layerCount; i++)
        free(Drawing.layers[i].name);
    for (int i = 0; i < Drawing.blockCount; i++)
    {
        clear_groups(&Drawing.blocks[i]);
        free(Drawing.blocks[i].name);
        free(Drawing.blocks[i].layer);
    }
    for (int i = 0; i < Drawing.viewPortCount; i++)
        free(Drawing.viewPorts[i].viewType);
    free(Drawing.layers);
    free(Drawing.blocks);
    free(Drawing.viewPorts);
    free(Drawing.layoutName);
    memset(&Drawing, 0, sizeof Drawing);
}

/* The block named as destination: model space, a paper space, or a loaded block. */
static int destination(const char *name, Block **block)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    *block = find_block((name != NULL && *name) ? name : "*Model_Space");
    return *block != NULL ? IE_OK : IE_E_KEY_NOT_FOUND;
}

int IE_Init(void)
{
    return IE_OK;
}

int IE_Finish(void)
{
    free_drawing();
    return IE_OK;
}

int IE_GetVersion(void)
{
    return IE_VERSION;
}

int IE_NewDrawing(int unit)
{
    free_drawing();
    Drawing.open = 1;
    Drawing.unit = unit;
    if (add_block("*Model_Space", "0", 0) == NULL || add_block("*Paper_Space", "0", 1) == NULL ||
        add_block("*Paper_Space0", "0", 1) == NULL)
        return IE_E_OUT_OF_MEMORY;
    return IE_OK;
}

int IE_CloseDrawing(void)
{
    free_drawing();
    return IE_OK;
}

int IE_AddLayer(const char *layer, int color, int linetype, int lineWeight)
{
    (void)lineWeight;
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    if (layer == NULL || *layer == 0)
        return IE_E_INVALID_INPUT;
    for (int i = 0; i < Drawing.layerCount; i++)
        if (strcmp(Drawing.layers[i].name, layer) == 0)
        {
            Drawing.layers[i].color = color;
            Drawing.layers[i].linetype = linetype;
            return IE_OK;
        }
    Layer *layers = realloc(Drawing.layers, sizeof(Layer) * (Drawing.layerCount + 1));
    if (layers == NULL)
        return IE_E_OUT_OF_MEMORY;
    Drawing.layers = layers;
    layers[Drawing.layerCount].name = copy_string(layer);
    layers[Drawing.layerCount].color = color;
    layers[Drawing.layerCount].linetype = linetype;
    Drawing.layerCount++;
    return IE_OK;
}

int IE_AddLine(ExportPoint3D startPoint, ExportPoint3D endPoint, const char *layer, int color, int lineWeight,
               const char *destinationBlock)
{
    (void)lineWeight;
    Block *block;
    int result = destination(destinationBlock, &block);
    if (result != IE_OK)
        return result;
    begin_entity(block, "LINE", layer);
    add_color(block, color);
    add_point(block, 10, startPoint);
    add_point(block, 11, endPoint);
    return IE_OK;
}

int IE_AddPolyLine(const ExportPoint3D *points, int length, const char *layer, const char *destinationBlock)
{
    Block *block;
    int result = destination(destinationBlock, &block);
    if (result != IE_OK)
        return result;
    if (length < 0 || (length > 0 && points == NULL))
        return IE_E_INVALID_INPUT;
    if (length == 0)
        return IE_OK;
    ExportPoint3D origin = { 0, 0, 0 };
    begin_entity(block, "POLYLINE", layer);
    add_int(block, 66, 1);
    add_point(block, 10, origin);
    add_int(block, 70, 8); /* 3D polyline */
    for (int i = 0; i < length; i++)
    {
        begin_entity(block, "VERTEX", layer);
        add_point(block, 10, points[i]);
        add_int(block, 70, 32);
    }
    begin_entity(block, "SEQEND", layer);
    return IE_OK;
}

int IE_AddArc(ExportPoint3D center, double radius, double startAngle, double endAngle, const char *layer,
              const char *destinationBlock)
{
    Block *block;
    int result = destination(destinationBlock, &block);
    if (result != IE_OK)
        return result;
    if (!(radius > 0))
        return IE_E_INVALID_INPUT;
    begin_entity(block, "ARC", layer);
    add_point(block, 10, center);
    add_double(block, 40, radius);
    add_double(block, 50, degrees(startAngle));
    add_double(block, 51, degrees(endAngle));
    return IE_OK;
}

/* Text centred on its alignment point, rotated by orientation (radians) in the given plane. */
int IE_AddText(ExportPoint3D alignmentPoint, double orientation, const char *text, const char *layer,
               double textSize, int plane, const char *destinationBlock)
{
    Block *block;
    int result = destination(destinationBlock, &block);
    if (result != IE_OK)
        return result;
    if (text == NULL || !(textSize > 0))
        return IE_E_INVALID_INPUT;
    ExportPoint3D normal;
    ExportPoint3D p = to_plane(alignmentPoint, plane, &normal);
    begin_entity(block, "TEXT", layer);
    add_point(block, 10, p);
    add_double(block, 40, textSize);
    add_group(block, 1, text);
    add_double(block, 50, degrees(orientation));
    add_group(block, 7, "STANDARD");
    add_int(block, 72, 1);
    add_point(block, 11, p);
    add_normal(block, plane, normal);
    add_int(block, 73, 2);
    return IE_OK;
}

int IE_AddBlock(ExportPoint3D point, double orientation, double scale, const char *blockName, int plane,
                const char *destinationBlock)
{
    Block *block;
    int result = destination(destinationBlock, &block);
    if (result != IE_OK)
        return result;
    Block *source = find_block(blockName);
    if (source == NULL || blockName[0] == '*')
        return IE_E_KEY_NOT_FOUND;
    ExportPoint3D normal;
    ExportPoint3D p = to_plane(point, plane, &normal);
    begin_entity(block, "INSERT", source->layer);
    add_group(block, 2, blockName);
    add_point(block, 10, p);
    add_double(block, 41, scale);
    add_double(block, 42, scale);
    add_double(block, 43, scale);
    add_double(block, 50, degrees(orientation));
    add_normal(block, plane, normal);
    return IE_OK;
}

static void trim(char *line)
{
    size_t length = strlen(line);
    while (length > 0 && (line[length - 1] == '\n' || line[length - 1] == '\r' || line[length - 1] == ' '))
        line[--length] = 0;
    size_t start = strspn(line, " \t");
    memmove(line, line + start, strlen(line + start) + 1);
}

/* Reads the ENTITIES section of a DXF file into a new block; its entities go onto layerName. */
int IE_LoadBlock(const char *path, const char *blockName, const char *layerName)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    if (path == NULL || blockName == NULL || *blockName == 0 || blockName[0] == '*')
        return IE_E_INVALID_INPUT;
    FILE *file = fopen(path, "r");
    if (file == NULL)
        return IE_E_FILE;

    Block *block = find_block(blockName);
    if (block != NULL)
    {
        clear_groups(block);
        free(block->layer);
        block->layer = copy_string(layerName);
    }
    else if ((block = add_block(blockName, layerName, 0)) == NULL)
    {
        fclose(file);
        return IE_E_OUT_OF_MEMORY;
    }

    char codeLine[512], value[4096];
    int inEntities = 0, sawSectionName = 0, found = 0;
    while (fgets(codeLine, sizeof codeLine, file) != NULL && fgets(value, sizeof value, file) != NULL)
    {
        trim(codeLine);
        trim(value);
        int code = atoi(codeLine);
        if (!inEntities)
        {
            if (code == 0 && strcmp(value, "SECTION") == 0)
                sawSectionName = 1;
            else if (code == 2 && sawSectionName)
            {
                inEntities = strcmp(value, "ENTITIES") == 0;
                found |= inEntities;
                sawSectionName = 0;
            }
            continue;
        }
        if (code == 0 && strcmp(value, "ENDSEC") == 0)
            break;
        /* handles, owners and subclass markers belong to the source file */
        if (code == 5 || code == 100 || code == 102 || code == 330 || code == 360 || code == 67)
            continue;
        if (code == 8)
            add_group(block, 8, (layerName != NULL && *layerName) ? layerName : value);
        else
            add_group(block, code, value);
    }
    fclose(file);
    return found ? IE_OK : IE_E_INVALID_INPUT;
}

static char *replace_all(const char *text, const char *search, const char *replacement)
{
    size_t searchLength = strlen(search), replacementLength = strlen(replacement), count = 0;
    for (const char *at = strstr(text, search); at != NULL; at = strstr(at + searchLength, search))
        count++;
    char *result = malloc(strlen(text) + count * replacementLength + 1);
    if (result == NULL)
        return NULL;
    char *out = result;
    for (const char *at; (at = strstr(text, search)) != NULL; text = at + searchLength)
    {
        memcpy(out, text, at - text);
        out += at - text;
        memcpy(out, replacement, replacementLength);
        out += replacementLength;
    }
    strcpy(out, text);
    return result;
}

/* Replaces searchText in every text value of the named block. */
int IE_SubstituteText(const char *searchText, const char *newText, const char *blockName)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    Block *block = find_block(blockName);
    if (block == NULL)
        return IE_E_KEY_NOT_FOUND;
    if (searchText == NULL || *searchText == 0)
        return IE_E_INVALID_INPUT;
    for (int i = 0; i < block->count; i++)
    {
        if (block->groups[i].code != 1 && block->groups[i].code != 3)
            continue;
        char *replaced = replace_all(block->groups[i].value, searchText, newText != NULL ? newText : "");
        if (replaced == NULL)
            return IE_E_OUT_OF_MEMORY;
        free(block->groups[i].value);
        block->groups[i].value = replaced;
    }
    return IE_OK;
}

int IE_AddLayout(const char *layoutName, double width, double height)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    if (!(width > 0) || !(height > 0))
        return IE_E_INVALID_INPUT;
    free(Drawing.layoutName);
    Drawing.layoutName = copy_string(layoutName);
    Drawing.layoutWidth = width;
    Drawing.layoutHeight = height;
    return IE_OK;
}

int IE_AddViewPort(ExportPoint3D viewCenter, double viewHeightInModelSpace, const char *viewType,
                   ExportPoint3D positionInLayout, double widthInLayout, double heightInLayout)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    if (Drawing.layoutName == NULL)
        return IE_E_KEY_NOT_FOUND;
    if (!(viewHeightInModelSpace > 0) || !(widthInLayout > 0) || !(heightInLayout > 0))
        return IE_E_INVALID_INPUT;
    ViewPort *viewPorts = realloc(Drawing.viewPorts, sizeof(ViewPort) * (Drawing.viewPortCount + 1));
    if (viewPorts == NULL)
        return IE_E_OUT_OF_MEMORY;
    Drawing.viewPorts = viewPorts;
    ViewPort *viewPort = &viewPorts[Drawing.viewPortCount++];
    viewPort->viewCenter = viewCenter;
    viewPort->viewHeight = viewHeightInModelSpace;
    viewPort->viewType = copy_string(viewType);
    viewPort->position = positionInLayout;
    viewPort->width = widthInLayout;
    viewPort->height = heightInLayout;
    return IE_OK;
}

int IE_SetActiveViewPort(ExportPoint3D centerPoint, double width, double height)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    if (!(width > 0) || !(height > 0))
        return IE_E_INVALID_INPUT;
    Drawing.hasActiveView = 1;
    Drawing.activeCenter = centerPoint;
    Drawing.activeWidth = width;
    Drawing.activeHeight = height;
    return IE_OK;
}

/* ---- writing ---- */

/* Text values: one line, non-ASCII characters as \U+XXXX (the DXF escape). */
static void write_value(FILE *file, const char *value)
{
    const unsigned char *s = (const unsigned char *)value;
    while (*s)
    {
        unsigned int c = *s++;
        int extra = 0;
        if (c >= 0xF0) { c &= 0x07; extra = 3; }
        else if (c >= 0xE0) { c &= 0x0F; extra = 2; }
        else if (c >= 0xC0) { c &= 0x1F; extra = 1; }
        while (extra-- > 0 && (*s & 0xC0) == 0x80)
            c = (c << 6) | (*s++ & 0x3F);
        if (c == '\n' || c == '\r')
            fputc(' ', file);
        else if (c < 0x80)
            fputc((int)c, file);
        else
            fprintf(file, "\\U+%04X", c);
    }
}

static void put(FILE *file, int code, const char *value)
{
    fprintf(file, "%3d\n", code);
    write_value(file, value);
    fputc('\n', file);
}

static void put_double(FILE *file, int code, double value)
{
    fprintf(file, "%3d\n%.15g\n", code, value);
}

static void put_int(FILE *file, int code, int value)
{
    fprintf(file, "%3d\n%d\n", code, value);
}

static void put_groups(FILE *file, const Block *block)
{
    for (int i = 0; i < block->count; i++)
        put(file, block->groups[i].code, block->groups[i].value);
}

static int insunits(int unit)
{
    switch (unit)
    {
    case UnitCentimeter: return 5;
    case UnitMillimeter: return 4;
    case UnitYard: return 10;
    case UnitFoot: case UnitFractionalFeet32: case UnitFractionalFeet16: case UnitFractionalFeet8: return 2;
    case UnitInch: case UnitFractionalInch32: case UnitFractionalInch16: case UnitFractionalInch8: return 1;
    default: return 6;
    }
}

static int lunits(int unit)
{
    if (unit >= UnitFractionalFeet32 && unit <= UnitFractionalFeet8)
        return 4;
    if (unit >= UnitFractionalInch32 && unit <= UnitFractionalInch8)
        return 5;
    return 2;
}

static const char *linetype_name(int linetype)
{
    return linetype == LinetypeDashed ? "DASHED" : "CONTINUOUS";
}

static void put_viewport(FILE *file, int id, double cx, double cy, double width, double height,
                         double viewCx, double viewCy, double viewHeight, const char *viewType)
{
    double dx = 0, dy = 0, dz = 1;
    if (viewType != NULL && strcmp(viewType, "Front") == 0) { dy = -1; dz = 0; }
    else if (viewType != NULL && strcmp(viewType, "Right") == 0) { dx = 1; dz = 0; }
    put(file, 0, "VIEWPORT");
    put(file, 8, "0");
    put_int(file, 67, 1);
    put_double(file, 10, cx); put_double(file, 20, cy); put_double(file, 30, 0);
    put_double(file, 40, width);
    put_double(file, 41, height);
    put_int(file, 68, id);
    put_int(file, 69, id);
    put(file, 1001, "ACAD");
    put(file, 1000, "MVIEW");
    put(file, 1002, "{");
    put_int(file, 1070, 16);
    put_double(file, 1010, 0); put_double(file, 1020, 0); put_double(file, 1030, 0);
    put_double(file, 1010, dx); put_double(file, 1020, dy); put_double(file, 1030, dz);
    put_double(file, 1040, 0);          /* twist */
    put_double(file, 1040, viewHeight);
    put_double(file, 1040, viewCx);
    put_double(file, 1040, viewCy);
    put_double(file, 1040, 50);         /* lens length */
    put_double(file, 1040, 0);          /* front clip */
    put_double(file, 1040, 0);          /* back clip */
    put_int(file, 1070, 0);             /* view mode */
    put_int(file, 1070, 100);           /* circle zoom */
    put_int(file, 1070, 1);             /* fast zoom */
    put_int(file, 1070, 3);             /* UCS icon */
    put_int(file, 1070, 0);             /* snap */
    put_int(file, 1070, 0);             /* grid */
    put_int(file, 1070, 0);             /* snap style */
    put_int(file, 1070, 0);             /* snap isopair */
    for (int i = 0; i < 7; i++)         /* snap angle, base, spacing; grid spacing */
        put_double(file, 1040, 0);
    put_int(file, 1070, 0);             /* hidden in plot */
    put(file, 1002, "{");
    put(file, 1002, "}");
    put(file, 1002, "}");
}

static int write_dxf(FILE *file)
{
    put(file, 0, "SECTION");
    put(file, 2, "HEADER");
    put(file, 9, "$ACADVER");
    put(file, 1, "AC1009");
    put(file, 9, "$INSUNITS");
    put_int(file, 70, insunits(Drawing.unit));
    put(file, 9, "$LUNITS");
    put_int(file, 70, lunits(Drawing.unit));
    if (Drawing.layoutName != NULL)
    {
        put(file, 9, "$PLIMMIN");
        put_double(file, 10, -Drawing.layoutWidth / 2);
        put_double(file, 20, -Drawing.layoutHeight / 2);
        put(file, 9, "$PLIMMAX");
        put_double(file, 10, Drawing.layoutWidth / 2);
        put_double(file, 20, Drawing.layoutHeight / 2);
    }
    put(file, 0, "ENDSEC");

    put(file, 0, "SECTION");
    put(file, 2, "TABLES");
    put(file, 0, "TABLE");
    put(file, 2, "VPORT");
    put_int(file, 70, Drawing.hasActiveView ? 1 : 0);
    if (Drawing.hasActiveView)
    {
        put(file, 0, "VPORT");
        put(file, 2, "*ACTIVE");
        put_int(file, 70, 0);
        put_double(file, 10, 0); put_double(file, 20, 0);
        put_double(file, 11, 1); put_double(file, 21, 1);
        put_double(file, 12, Drawing.activeCenter.X); put_double(file, 22, Drawing.activeCenter.Y);
        put_double(file, 40, Drawing.activeHeight);
        put_double(file, 41, Drawing.activeWidth / Drawing.activeHeight);
    }
    put(file, 0, "ENDTAB");

    put(file, 0, "TABLE");
    put(file, 2, "LTYPE");
    put_int(file, 70, 2);
    put(file, 0, "LTYPE");
    put(file, 2, "CONTINUOUS");
    put_int(file, 70, 0);
    put(file, 3, "Solid line");
    put_int(file, 72, 65);
    put_int(file, 73, 0);
    put_double(file, 40, 0);
    put(file, 0, "LTYPE");
    put(file, 2, "DASHED");
    put_int(file, 70, 0);
    put(file, 3, "__ __ __ __");
    put_int(file, 72, 65);
    put_int(file, 73, 2);
    put_double(file, 40, 0.75);
    put_double(file, 49, 0.5);
    put_double(file, 49, -0.25);
    put(file, 0, "ENDTAB");

    put(file, 0, "TABLE");
    put(file, 2, "LAYER");
    put_int(file, 70, Drawing.layerCount + 1);
    put(file, 0, "LAYER");
    put(file, 2, "0");
    put_int(file, 70, 0);
    put_int(file, 62, 7);
    put(file, 6, "CONTINUOUS");
    for (int i = 0; i < Drawing.layerCount; i++)
    {
        int color = Drawing.layers[i].color;
        int aci = (color >= 0 && color < ColorByLayer) ? AciColors[color] : 7;
        put(file, 0, "LAYER");
        put(file, 2, Drawing.layers[i].name);
        put_int(file, 70, 0);
        put_int(file, 62, aci);
        put(file, 6, linetype_name(Drawing.layers[i].linetype));
    }
    put(file, 0, "ENDTAB");

    put(file, 0, "TABLE");
    put(file, 2, "STYLE");
    put_int(file, 70, 1);
    put(file, 0, "STYLE");
    put(file, 2, "STANDARD");
    put_int(file, 70, 0);
    put_double(file, 40, 0);
    put_double(file, 41, 1);
    put_double(file, 50, 0);
    put_int(file, 71, 0);
    put_double(file, 42, 0.2);
    put(file, 3, "txt");
    put(file, 4, "");
    put(file, 0, "ENDTAB");

    put(file, 0, "TABLE");
    put(file, 2, "APPID");
    put_int(file, 70, 1);
    put(file, 0, "APPID");
    put(file, 2, "ACAD");
    put_int(file, 70, 0);
    put(file, 0, "ENDTAB");
    put(file, 0, "ENDSEC");

    put(file, 0, "SECTION");
    put(file, 2, "BLOCKS");
    for (int i = 0; i < Drawing.blockCount; i++)
    {
        const Block *block = &Drawing.blocks[i];
        if (block->name[0] == '*')
            continue;
        put(file, 0, "BLOCK");
        put(file, 8, block->layer[0] ? block->layer : "0");
        put(file, 2, block->name);
        put_int(file, 70, 0);
        put_double(file, 10, 0); put_double(file, 20, 0); put_double(file, 30, 0);
        put(file, 3, block->name);
        put_groups(file, block);
        put(file, 0, "ENDBLK");
        put(file, 8, block->layer[0] ? block->layer : "0");
    }
    put(file, 0, "ENDSEC");

    put(file, 0, "SECTION");
    put(file, 2, "ENTITIES");
    if (Drawing.viewPortCount > 0)
    {
        /* the first viewport of paper space is the sheet itself */
        put_viewport(file, 1, 0, 0, Drawing.layoutWidth, Drawing.layoutHeight, 0, 0, Drawing.layoutHeight, "Top");
        for (int i = 0; i < Drawing.viewPortCount; i++)
        {
            const ViewPort *v = &Drawing.viewPorts[i];
            put_viewport(file, i + 2, v->position.X, v->position.Y, v->width, v->height,
                         v->viewCenter.X, v->viewCenter.Y, v->viewHeight, v->viewType);
        }
    }
    for (int i = 0; i < Drawing.blockCount; i++)
        if (Drawing.blocks[i].name[0] == '*')
            put_groups(file, &Drawing.blocks[i]);
    put(file, 0, "ENDSEC");
    put(file, 0, "EOF");
    return ferror(file) ? IE_E_FILE : IE_OK;
}

int IE_SaveDxf(const char *path)
{
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    if (path == NULL || *path == 0)
        return IE_E_INVALID_INPUT;
    FILE *file = fopen(path, "w");
    if (file == NULL)
        return IE_E_FILE;
    int result = write_dxf(file);
    if (fclose(file) != 0 && result == IE_OK)
        result = IE_E_FILE;
    return result;
}

int IE_SaveDwg(const char *path)
{
    (void)path;
    if (!Drawing.open)
        return IE_E_NO_DRAWING;
    return IE_E_NOT_IMPLEMENTED;
}
