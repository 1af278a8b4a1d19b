/* Stand-in for the four window-menu calls of Windows' user32.dll that the add-in's dialogs make
   (src/Common/CaForm.cs): under Mono on Linux there is no user32, so Mono maps the DllImport to this
   library (UtilitiesPartModeler.dll.config). It keeps a small system menu per window: the items, and
   which are checked. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MAX_MENUS 64
#define MAX_ITEMS 32
#define MF_BYPOSITION 0x400
#define MF_CHECKED 0x8

typedef struct { unsigned id; unsigned flags; } item_t;
typedef struct { intptr_t window; int count; item_t items[MAX_ITEMS]; } menu_t;

static menu_t menus[MAX_MENUS];
static int menu_count;

static menu_t *menu_of(int handle) { return handle >= 1 && handle <= menu_count ? &menus[handle - 1] : NULL; }

static int find(menu_t *m, int position, unsigned flags)
{
    if (flags & MF_BYPOSITION) return position >= 0 && position < m->count ? position : -1;
    for (int i = 0; i < m->count; i++) if (m->items[i].id == (unsigned)position) return i;
    return -1;
}

/* The window's own copy of the system menu: size, minimize, maximize, restore, close. */
int GetSystemMenu(intptr_t window, int revert)
{
    static const unsigned standard[] = { 0xF000, 0xF020, 0xF030, 0xF120, 0xF060 };
    for (int i = 0; i < menu_count; i++)
        if (menus[i].window == window && !revert) return i + 1;
    if (menu_count == MAX_MENUS) return 0;
    menu_t *m = &menus[menu_count++];
    m->window = window;
    m->count = 5;
    for (int i = 0; i < 5; i++) { m->items[i].id = standard[i]; m->items[i].flags = 0; }
    return menu_count;
}

int RemoveMenu(int menu, int position, unsigned flags)
{
    menu_t *m = menu_of(menu);
    int i = m ? find(m, position, flags) : -1;
    if (i < 0) return 0;
    memmove(&m->items[i], &m->items[i + 1], (size_t)(m->count - i - 1) * sizeof(item_t));
    m->count--;
    return 1;
}

/* Position -1 appends; gives a nonzero result on success, as the caller keeps it as the item. */
int InsertMenu(int menu, int position, unsigned flags, unsigned id, const char *name)
{
    (void)name;
    menu_t *m = menu_of(menu);
    if (!m || m->count == MAX_ITEMS) return 0;
    int at = position < 0 || position > m->count ? m->count : position;
    memmove(&m->items[at + 1], &m->items[at], (size_t)(m->count - at) * sizeof(item_t));
    m->items[at].id = id;
    m->items[at].flags = flags & ~MF_BYPOSITION;
    m->count++;
    return 1;
}

/* Gives the previous check state, or -1 when the item does not exist. */
int CheckMenuItem(int menu, int item, unsigned check)
{
    menu_t *m = menu_of(menu);
    int i = m ? find(m, item, check) : -1;
    if (i < 0) return -1;
    int previous = m->items[i].flags & MF_CHECKED;
    m->items[i].flags = (m->items[i].flags & ~MF_CHECKED) | (check & MF_CHECKED);
    return previous;
}
