// A row's descendants are the following rows with a greater data-depth. Collapsing hides them;
// expanding shows them again except those under a row that is still collapsed.
CaldeRia.TreeGrid = {
    toggle: function (img) {
        var tr = CaldeRia.closest(img, 'TR'), depth = +tr.getAttribute('data-depth');
        var expand = tr.getAttribute('data-collapsed') == '1', hideBelow = Infinity, src = img.src;
        img.src = img.getAttribute('data-other');
        img.setAttribute('data-other', src);
        tr.setAttribute('data-collapsed', expand ? '0' : '1');
        for (var r = tr.nextElementSibling; r && +r.getAttribute('data-depth') > depth; r = r.nextElementSibling) {
            var d = +r.getAttribute('data-depth');
            if (!expand || d > hideBelow) { r.style.display = 'none'; continue; }
            r.style.display = '';
            hideBelow = r.getAttribute('data-collapsed') == '1' ? d : Infinity;
        }
    }
};
