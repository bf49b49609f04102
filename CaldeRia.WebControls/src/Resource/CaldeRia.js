var CaldeRia = window.CaldeRia || {};

// The nearest ancestor (or the element itself) with the given tag name.
CaldeRia.closest = function (el, tag) {
    while (el && el.tagName != tag) el = el.parentNode;
    return el;
};
